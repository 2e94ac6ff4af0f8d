// Stand-in for the host: kinds, symbols, the process model and the catalog that the plug-in calls.
// It is not the host; it keeps what the plug-in gives it and hands it back, and no more.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Linq;

namespace NationalInstruments.SourceModel
{
    public sealed record KindName(string LocalName, string NamespaceName)
    {
        public static KindName Get(string localName, string namespaceName) => new KindName(localName, namespaceName);

        public override string ToString() => "{" + NamespaceName + "}" + LocalName;
    }

    /// <summary>
    /// A process's kind is an instance of a class derived from this one, so kind tests follow C#
    /// inheritance.
    /// </summary>
    public class ProcessKind
    {
        /// <summary>
        /// The kind's name is the public static Name field that its class declares.
        /// </summary>
        public static KindName NameOf(Type kindType) =>
            (KindName)kindType.GetField("Name", BindingFlags.Public | BindingFlags.Static).GetValue(null);
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportKindAttribute : ExportAttribute
    {
        public ExportKindAttribute(Type kindType) : base(typeof(ProcessKind)) => KindType = kindType;

        public Type KindType { get; }
    }

    public abstract class DynamicPropertySymbol
    {
        protected DynamicPropertySymbol(XName name, bool isPersistent, bool isSemantic)
        {
            Name = name;
            IsPersistent = isPersistent;
            IsSemantic = isSemantic;
        }

        public XName Name { get; }
        public bool IsPersistent { get; }
        public bool IsSemantic { get; }

        public static DynamicPropertySymbolBuilder<T> CreateBuilder<T>(string localName, XNamespace xmlNamespace) =>
            new DynamicPropertySymbolBuilder<T>(xmlNamespace.GetName(localName));
    }

    public sealed class DynamicPropertySymbol<T> : DynamicPropertySymbol
    {
        internal DynamicPropertySymbol(XName name, bool isPersistent, bool isSemantic) : base(name, isPersistent, isSemantic)
        {
        }
    }

    public sealed class DynamicPropertySymbolBuilder<T>
    {
        private readonly XName _name;
        private bool _isPersistent = true;
        private bool _isSemantic = true;

        internal DynamicPropertySymbolBuilder(XName name) => _name = name;

        public DynamicPropertySymbolBuilder<T> AsNonPersistent()
        {
            _isPersistent = false;
            return this;
        }

        public DynamicPropertySymbolBuilder<T> AsNonSemantic()
        {
            _isSemantic = false;
            return this;
        }

        public DynamicPropertySymbol<T> ToSymbol() => new DynamicPropertySymbol<T>(_name, _isPersistent, _isSemantic);
    }

    public abstract class SymbolsExport
    {
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportSymbolsAttribute : ExportAttribute
    {
        public ExportSymbolsAttribute(string namespaceName) : base(typeof(SymbolsExport)) => NamespaceName = namespaceName;

        public string NamespaceName { get; }
    }

    public interface ISystemModelContent
    {
        string Name { get; }
        ISystemModelContent Parent { get; }
        bool IsValueSet(DynamicPropertySymbol symbol);
        T GetValue<T>(DynamicPropertySymbol<T> symbol);
    }

    public interface IProcess : ISystemModelContent
    {
        IEnumerable<IProcess> Subprocesses { get; }
        IEnumerable<IProcess> SelfAndDescendantProcesses { get; }
        ProcessFactory ProcessFactory { get; }
        bool IsKind<TKind>();
        Catalog FindCatalog();
        CatalogMetadata GetMetadata();
    }

    public static class ProcessExtensions
    {
        public static IEnumerable<IProcess> OfKind<TKind>(this IEnumerable<IProcess> processes) => processes.Where(p => p.IsKind<TKind>());
    }

    public sealed class Process : IProcess
    {
        private readonly List<Process> _subprocesses = new List<Process>();
        private Dictionary<DynamicPropertySymbol, object> _values = new Dictionary<DynamicPropertySymbol, object>();

        public Process(ProcessKind kind, string name, CatalogItem catalogItem, Catalog catalog)
        {
            Kind = kind;
            Name = name;
            CatalogItem = catalogItem;
            Catalog = catalog;
        }

        public ProcessKind Kind { get; }
        public string Name { get; }
        public ISystemModelContent Parent { get; private set; }
        public CatalogItem CatalogItem { get; }
        public Catalog Catalog { get; }
        public IEnumerable<IProcess> Subprocesses => _subprocesses;
        public IEnumerable<IProcess> SelfAndDescendantProcesses => _subprocesses.SelectMany(p => p.SelfAndDescendantProcesses).Prepend(this);
        public ProcessFactory ProcessFactory { get; } = new ProcessFactory();

        public bool IsKind<TKind>() => Kind is TKind;

        public Catalog FindCatalog() => Catalog;

        public CatalogMetadata GetMetadata() => CatalogItem?.Metadata ?? new CatalogMetadata();

        public bool IsValueSet(DynamicPropertySymbol symbol) => _values.ContainsKey(symbol);

        public T GetValue<T>(DynamicPropertySymbol<T> symbol) => _values.TryGetValue(symbol, out var value) ? (T)value : default;

        public void SetValue<T>(DynamicPropertySymbol<T> symbol, T value) => _values[symbol] = value;

        /// <summary>
        /// Makes the child a subprocess of this process, taking it from its former parent.
        /// </summary>
        public void Add(Process child)
        {
            (child.Parent as Process)?._subprocesses.Remove(child);
            child.Parent = this;
            _subprocesses.Add(child);
        }

        /// <summary>
        /// A copy with the same kind, catalog item, values and subprocesses, under another name.
        /// </summary>
        public Process Copy(string name)
        {
            var copy = new Process(Kind, name, CatalogItem, Catalog) { _values = new Dictionary<DynamicPropertySymbol, object>(_values) };
            foreach (var subprocess in _subprocesses)
            {
                copy.Add(subprocess.Copy(subprocess.Name));
            }
            return copy;
        }
    }

    /// <summary>
    /// Every catalog item is adoptable in the stand-in.
    /// </summary>
    public sealed class ProcessFactory
    {
        public IEnumerable<XName> AdoptableCatalogItems(IProcess parent) => parent.FindCatalog().Items.Select(item => item.Name);
    }

    public enum CatalogAccessModifier
    {
        Public,
    }

    public sealed class Catalog
    {
        private readonly List<CatalogItem> _items = new List<CatalogItem>();

        public IEnumerable<CatalogItem> Items => _items;

        public CatalogItem GetItem(XName name) => _items.FirstOrDefault(item => item.Name == name);

        public CatalogItem Add(XName name)
        {
            if (GetItem(name) != null)
            {
                throw new InvalidOperationException("The catalog already holds an item named " + name);
            }
            var item = new CatalogItem(name, this);
            _items.Add(item);
            return item;
        }
    }

    public sealed class CatalogItem
    {
        private readonly List<Process> _rootProcesses = new List<Process>();
        private readonly Catalog _catalog;

        internal CatalogItem(XName name, Catalog catalog)
        {
            Name = name;
            _catalog = catalog;
        }

        public XName Name { get; }
        public CatalogMetadata Metadata { get; } = new CatalogMetadata();

        public IEnumerable<IProcess> RootProcesses() => _rootProcesses;

        public Process AddRootProcess(ProcessKind kind, string name)
        {
            var process = new Process(kind, name, this, _catalog);
            _rootProcesses.Add(process);
            return process;
        }
    }

    public interface IMetadataDictionary
    {
        bool TryGetValue<T>(XName key, out T value);
    }

    /// <summary>
    /// Metadata values by key; a metadata object is kept under its type's name.
    /// </summary>
    public sealed class CatalogMetadata : IMetadataDictionary
    {
        private readonly Dictionary<XName, object> _values = new Dictionary<XName, object>();

        public void Set(XName key, object value) => _values[key] = value;

        public void Add(object metadata) => Set(XName.Get(metadata.GetType().Name), metadata);

        public T Get<T>() where T : class => TryGetValue<T>(XName.Get(typeof(T).Name), out var value) ? value : null;

        public bool TryGetValue<T>(XName key, out T value)
        {
            if (_values.TryGetValue(key, out var stored) && stored is T typed)
            {
                value = typed;
                return true;
            }
            value = default;
            return false;
        }
    }

    /// <summary>
    /// A With*Metadata attribute; the host stores what ToMetadata gives on the catalog item.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class CatalogMetadataAttribute : Attribute
    {
        public virtual object ToMetadata() => this;

        /// <summary>
        /// Looks a resource key up in the resources of the assembly of the given type.
        /// </summary>
        public static string GetResourceString(Type type, string key) =>
            type.Assembly.GetManifestResourceNames()
                .Where(name => name.EndsWith(".resources", StringComparison.Ordinal))
                .Select(name => new ResourceManager(name.Substring(0, name.Length - ".resources".Length), type.Assembly).GetString(key))
                .FirstOrDefault(text => text != null);
    }

    public interface ICatalogItemExport
    {
        void Build(ICatalogItemBuilder builder);
    }

    public interface ICatalogItemExport<TKind> : ICatalogItemExport where TKind : ProcessKind
    {
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportItemToCatalogAttribute : ExportAttribute
    {
        public ExportItemToCatalogAttribute(Type itemType) : base(typeof(ICatalogItemExport)) => ItemType = itemType;

        public Type ItemType { get; }
    }

    public interface ICatalogItemBuilder
    {
        IProcess BuildPxieModule(KindName kind, string alias, string catalogItemName);
        void SetValue<T>(IProcess process, DynamicPropertySymbol<T> symbol, T value);
        IProcess CreateSubprocess<TKind>(IProcess process, string name) where TKind : ProcessKind, new();
    }

    public interface ICatalogBuilderHelper
    {
        CatalogItem CreateCatalogItem(string name);
        IProcess CreateRootProcess<TKind>(CatalogItem catalogItem, string name) where TKind : ProcessKind, new();
        void SetValue<T>(IProcess process, DynamicPropertySymbol<T> symbol, T value);
    }

    public interface IProcessServiceBuilder
    {
        void Build(IProcessServiceBuilderHelper helper);
    }

    public interface IProcessServiceBuilderHelper
    {
        void RegisterService<TService, TKind>(TService service) where TKind : ProcessKind;
        void RegisterModuleContentServices<TKind>() where TKind : ProcessKind;
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProcessServiceBuilderAttribute : ExportAttribute
    {
        public ProcessServiceBuilderAttribute(string namespaceName) : base(typeof(IProcessServiceBuilder)) => NamespaceName = namespaceName;

        public string NamespaceName { get; }
    }
}

namespace NationalInstruments.SourceModel.Persistence
{
    public abstract class NamespaceSchema
    {
        protected NamespaceSchema(Assembly assembly) => Assembly = assembly;

        public Assembly Assembly { get; }
        public Version Version { get; set; }
        public Version OldestCompatibleVersion { get; set; }
        public abstract string FeatureSetName { get; }
        public abstract string NamespaceName { get; }
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ParsableNamespaceSchemaAttribute : ExportAttribute
    {
        public ParsableNamespaceSchemaAttribute(string namespaceName, string version) : base(typeof(NamespaceSchema))
        {
            NamespaceName = namespaceName;
            Version = version;
        }

        public string NamespaceName { get; }
        public string Version { get; }
    }
}

namespace NationalInstruments.DynamicProperties
{
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Versions such as "4.7.0f0": the build phase letter (d &lt; a &lt; b &lt; f) and the build
    /// number are kept in the revision, so that versions compare in that order.
    /// </summary>
    public static class VersionExtensions
    {
        private const string Phases = "dabf";
        private const int PhaseStep = 10000;

        public static Version Parse(string text)
        {
            var match = Regex.Match(text, @"^(\d+)\.(\d+)\.(\d+)([dabf])(\d+)$");
            if (!match.Success)
            {
                throw new FormatException("Not a version such as 4.7.0f0: " + text);
            }
            int Number(int group) => int.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture);
            return new Version(Number(1), Number(2), Number(3), Phases.IndexOf(match.Groups[4].Value[0]) * PhaseStep + Number(5));
        }

        public static string ToPhaseString(this Version version) =>
            FormattableString.Invariant($"{version.Major}.{version.Minor}.{version.Build}{Phases[version.Revision / PhaseStep]}{version.Revision % PhaseStep}");
    }
}
