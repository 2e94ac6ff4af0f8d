// Stand-in for the host program: it composes a plug-in with MEF and does the host's part in the
// host's order (kinds, symbols and schemas; the catalog and its metadata; the dynamic catalog items
// of a folder; the process services; then discovery of the hardware that a back end reports).
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using NationalInstruments.Design;
using NationalInstruments.MetaDiagram.Design;
using NationalInstruments.MetaDiagram.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using NationalInstruments.SystemModel.Exporting;
using NationalInstruments.SystemModel.HardwareResources;
using NationalInstruments.SystemModel.Internal;

namespace NationalInstruments.Composition
{
    public sealed class Host : IProcessServiceBuilderHelper
    {
        private readonly CompositionContainer _container;
        private readonly TextWriter _log;
        private readonly List<(Type Service, Type Kind, object Instance)> _services = new List<(Type, Type, object)>();

        /// <summary>
        /// Loads the plug-in and the dynamic catalog items of the folder; what cannot be read is
        /// written to the log.
        /// </summary>
        public Host(Assembly plugin, string dynamicItemsFolder, TextWriter log)
        {
            _log = log;
            _container = new CompositionContainer(new AssemblyCatalog(plugin));
            Schemas = _container.GetExportedValues<NamespaceSchema>().ToList();
            Kinds = _container.GetExportedValues<ProcessKind>().Select(kind => kind.GetType()).ToList();
            Symbols = _container.GetExportedValues<SymbolsExport>()
                .SelectMany(export => export.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
                .Where(field => typeof(DynamicPropertySymbol).IsAssignableFrom(field.FieldType))
                .Select(field => (DynamicPropertySymbol)field.GetValue(null))
                .ToList();

            var itemsByExport = new Dictionary<Type, CatalogItem>();
            foreach (var export in _container.GetExportedValues<ICatalogItemExport>())
            {
                var exportType = export.GetType();
                var builder = new CatalogBuilder(this, Schemas.First(schema => schema.Assembly == exportType.Assembly).NamespaceName);
                export.Build(builder);
                AddAttributeMetadata(builder.Item, exportType);
                itemsByExport.Add(exportType, builder.Item);
            }
            foreach (var addendum in _container.GetExportedValues<ICatalogMetadataAddendum>())
            {
                var exportType = addendum.GetType().GetInterfaces()
                    .Single(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICatalogMetadataAddendum<>))
                    .GetGenericArguments()[0];
                AddAttributeMetadata(itemsByExport[exportType], addendum.GetType());
            }

            var exporters = _container.GetExports<DynamicCatalogItemExporter, IDictionary<string, object>>().ToList();
            foreach (var file in Directory.GetFiles(dynamicItemsFolder).OrderBy(file => file, StringComparer.Ordinal))
            {
                foreach (var exporter in exporters.Where(e => ((string[])e.Metadata["FileExtensions"]).Contains(Path.GetExtension(file), StringComparer.OrdinalIgnoreCase)))
                {
                    Report(file, () => exporter.Value.ExportCatalogItems(file, item => new CatalogBuilder(this, item.CatalogItemName.NamespaceName)));
                }
            }

            foreach (var serviceBuilder in _container.GetExportedValues<IProcessServiceBuilder>())
            {
                serviceBuilder.Build(this);
            }
            SystemContent = new Process(new ProcessKind(), "System", null, Catalog);
        }

        public IReadOnlyList<NamespaceSchema> Schemas { get; }
        public IReadOnlyList<Type> Kinds { get; }
        public IReadOnlyList<DynamicPropertySymbol> Symbols { get; }
        public Catalog Catalog { get; } = new Catalog();

        /// <summary>
        /// The content that discovered hardware is placed under.
        /// </summary>
        public Process SystemContent { get; }

        /// <summary>
        /// The contents that discovery created, in the order of their resources.
        /// </summary>
        public List<Process> Discovered { get; } = new List<Process>();

        /// <summary>
        /// The top palette entries: categories with the categories and items under them by weight.
        /// </summary>
        public IReadOnlyList<PaletteEntry> GetPalette()
        {
            var entries = _container.GetExportedValues<IPaletteCategoryExport>()
                .Select(category => new PaletteEntry(
                    category.GetType().GetField("Name").GetValue(null).ToString(),
                    (WithPaletteDisplayInfoMetadataAttribute)category.GetType().GetCustomAttribute<WithPaletteDisplayInfoMetadataAttribute>().ToMetadata(),
                    null))
                .Concat(Catalog.Items
                    .Select(item => new PaletteEntry(item.Name.ToString(), item.Metadata.Get<WithPaletteDisplayInfoMetadataAttribute>(), item))
                    .Where(entry => entry.Info != null))
                .ToList();
            foreach (var entry in entries)
            {
                foreach (var parentName in entry.Info.ParentCategories)
                {
                    entries.FirstOrDefault(parent => parent.Item == null && parent.Name == parentName)?.Children.Add(entry);
                }
            }
            entries.ForEach(entry => entry.Children.Sort((first, second) => first.Info.Weight.CompareTo(second.Info.Weight)));
            return entries.Where(entry => entry.Info.ParentCategories.Length == 0).OrderBy(entry => entry.Info.Weight).ToList();
        }

        /// <summary>
        /// The service registered for the content's kind or a kind that it derives from.
        /// </summary>
        public TService GetService<TService>(ISystemModelContent content) where TService : class =>
            (TService)_services.LastOrDefault(s => s.Service == typeof(TService) && s.Kind.IsInstanceOfType((content as Process)?.Kind)).Instance;

        public void RegisterService<TService, TKind>(TService service) where TKind : ProcessKind => _services.Add((typeof(TService), typeof(TKind), service));

        public void RegisterModuleContentServices<TKind>() where TKind : ProcessKind =>
            RegisterService<ISystemHardwareContentService, TKind>(new SystemHardwareModuleResourceContentService());

        /// <summary>
        /// The messages of the name and validation services of the content's kind.
        /// </summary>
        public IEnumerable<string> Validate(ISystemModelContent content) =>
            new[] { GetService<IValidateNameService>(content)?.ValidateName(content.Name) }
                .Concat(GetService<ValidationService>(content)?.Validate(content) ?? Enumerable.Empty<string>())
                .Where(message => message != null);

        /// <summary>
        /// The lines of the content's configuration pane, or none when its kind has no command service.
        /// </summary>
        public IReadOnlyList<string> GetConfigurationPane(ISystemModelContent content)
        {
            var context = new ConfigurationPaneContext(content);
            GetService<CommandContentService>(content)?.CreateConfigurationPaneCommandContent(context, content);
            return context.Lines;
        }

        /// <summary>
        /// Gives each resource to the creation service of its tag, then each created content to
        /// the connection service and then to the resource change service of its kind.
        /// </summary>
        public void Discover(ISystemApiBackEnd backEnd, IEnumerable<IDiscoveryResource> resources)
        {
            var context = new DiscoveryContext(backEnd, SystemContent);
            var creationServices = _container.GetExports<IDiscoveryCreationService<ISystemApiBackEnd>, IDictionary<string, object>>().ToList();
            foreach (var resource in resources)
            {
                var service = creationServices.FirstOrDefault(s => ((string[])s.Metadata["SupportedTags"]).Contains(resource.Tag));
                if (service == null)
                {
                    _log.WriteLine($"{resource.UniqueName}: no discovery service for the tag \"{resource.Tag}\"");
                    continue;
                }
                Report(resource.UniqueName, () => service.Value.CreateContentForResource(backEnd, resource, context));
                if (context.GetAssociatedContentForResource(resource) is Process content)
                {
                    Discovered.Add(content);
                }
                else
                {
                    _log.WriteLine($"{resource.UniqueName}: no content was created");
                }
            }
            foreach (var content in Discovered)
            {
                Report(content.Name, () => GetService<IDiscoveryConnectionProcessService<ISystemApiBackEnd>>(content)?.ConnectContent(content, backEnd, context));
            }
            foreach (var content in Discovered)
            {
                Report(content.Name, () => GetService<SystemApiResourceChangeService>(content)?.UpdateContent(backEnd, content, context.GetAssociatedResourceForContent(content), context));
            }
        }

        private void Report(string subject, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                _log.WriteLine($"{subject}: {e.Message}");
            }
        }

        private static void AddAttributeMetadata(CatalogItem item, Type type)
        {
            foreach (var attribute in type.GetCustomAttributes<CatalogMetadataAttribute>())
            {
                item.Metadata.Add(attribute.ToMetadata());
            }
        }

        private sealed class DiscoveryContext : IDiscoveryCreationContext, IDiscoveryConnectionContext, IDiscoveryModificationContext
        {
            private readonly ISystemApiBackEnd _backEnd;
            private readonly Dictionary<IDiscoveryResource, Process> _contents = new Dictionary<IDiscoveryResource, Process>();

            public DiscoveryContext(ISystemApiBackEnd backEnd, Process systemContent)
            {
                _backEnd = backEnd;
                _contents.Add(HardwareFileBackEnd.SystemResource, systemContent);
            }

            public ISystemModelContent GetAssociatedContentForResource(IDiscoveryResource resource) =>
                resource != null && _contents.TryGetValue(resource, out var content) ? content : null;

            public IDiscoveryResource GetAssociatedResourceForContent(ISystemModelContent content) =>
                _contents.FirstOrDefault(pair => pair.Value == content).Key;

            /// <summary>
            /// A copy of the catalog item's root process under the parent resource's content.
            /// </summary>
            public ISystemModelContent CreateContentForResource(IDiscoveryResource resource, XName catalogItemName, string uniqueName)
            {
                var parent = (Process)GetAssociatedContentForResource(_backEnd.GetLinkParentForResource(resource));
                var content = ((Process)parent.FindCatalog().GetItem(catalogItemName).RootProcesses().First()).Copy(uniqueName);
                parent.Add(content);
                _contents[resource] = content;
                return content;
            }

            public void ReparentContent(ISystemModelContent newParent, ISystemModelContent content) => ((Process)newParent).Add((Process)content);

            public void SetValue<T>(ISystemModelContent content, DynamicPropertySymbol<T> symbol, T value) => ((Process)content).SetValue(symbol, value);

            public void UpdateSymbolFromBag<T>(IReadOnlyPropertyBag bag, AttributeTag tag, DynamicPropertySymbol<T> symbol, ISystemModelContent content, Func<AttributeValue, T> convert)
            {
                if (bag.TryGetValue(tag, out var value))
                {
                    SetValue(content, symbol, convert(value));
                }
            }
        }
    }

    public sealed class PaletteEntry
    {
        internal PaletteEntry(string name, WithPaletteDisplayInfoMetadataAttribute info, CatalogItem item)
        {
            Name = name;
            Info = info;
            Item = item;
        }

        public string Name { get; }
        public WithPaletteDisplayInfoMetadataAttribute Info { get; }

        /// <summary>
        /// The catalog item, or null for a category.
        /// </summary>
        public CatalogItem Item { get; }
        public List<PaletteEntry> Children { get; } = new List<PaletteEntry>();
    }

    /// <summary>
    /// Builds one catalog item for a catalog item export or a dynamic catalog item, with its
    /// metadata.
    /// </summary>
    public sealed class CatalogBuilder : ICatalogItemBuilder, IDynamicCatalogItemBuilder, IDynamicCatalogMetadataBuilder
    {
        private readonly Host _host;
        private readonly string _namespaceName;

        internal CatalogBuilder(Host host, string namespaceName)
        {
            _host = host;
            _namespaceName = namespaceName;
        }

        public CatalogItem Item { get; private set; }

        private WithPaletteDisplayInfoMetadataAttribute Palette => Item.Metadata.Get<WithPaletteDisplayInfoMetadataAttribute>();

        private WithDiagramIconsMetadataAttribute DiagramIcons
        {
            get
            {
                if (Item.Metadata.Get<WithDiagramIconsMetadataAttribute>() == null)
                {
                    Item.Metadata.Add(new WithDiagramIconsMetadataAttribute());
                }
                return Item.Metadata.Get<WithDiagramIconsMetadataAttribute>();
            }
        }

        public IProcess BuildPxieModule(KindName kind, string alias, string catalogItemName)
        {
            var kindType = _host.Kinds.Single(type => ProcessKind.NameOf(type) == kind);
            var process = CreateCatalogItem(catalogItemName).AddRootProcess((ProcessKind)Activator.CreateInstance(kindType), catalogItemName);
            process.SetValue(SystemModel.Symbols.AliasName, alias);
            return process;
        }

        public IProcess CreateSubprocess<TKind>(IProcess process, string name) where TKind : ProcessKind, new()
        {
            var subprocess = new Process(new TKind(), name, Item, _host.Catalog);
            ((Process)process).Add(subprocess);
            return subprocess;
        }

        public CatalogItem CreateCatalogItem(string name) => Item = _host.Catalog.Add(XName.Get(name, _namespaceName));

        public IProcess CreateRootProcess<TKind>(CatalogItem catalogItem, string name) where TKind : ProcessKind, new() =>
            catalogItem.AddRootProcess(new TKind(), name);

        public void SetValue<T>(IProcess process, DynamicPropertySymbol<T> symbol, T value) => ((Process)process).SetValue(symbol, value);

        public void AddPaletteDisplayInfoMetadata(Type resourceType, string displayNameResourceKey) =>
            Item.Metadata.Add(new WithPaletteDisplayInfoMetadataAttribute(resourceType, displayNameResourceKey));

        public void AddPaletteDisplayInfoMetadataShortNameResourceKey(string shortNameResourceKey) => Palette.ShortNameResourceKey = shortNameResourceKey;

        public void AddPaletteDisplayInfoMetadataParentCategories(string[] parentCategories) => Palette.ParentCategories = parentCategories;

        public void AddPaletteDisplayInfoMetadataPaletteIconPath(string path) => Palette.PaletteIconPath = path;

        public void AddPaletteDisplayInfoMetadataSmallIconPath(string path) => Palette.SmallIconPath = path;

        public void AddDiagramIconsMetadataIconViewIconPath(string path) => DiagramIcons.IconViewIconPath = path;

        public void AddDiagramIconsMetadataPartsViewIconPath(string path) => DiagramIcons.PartsViewIconPath = path;

        public void AddContextHelpMetadata(string targetId, string targetType) => Item.Metadata.Add(new WithContextHelpMetadataAttribute(targetId, targetType));

        public void AddHardwareIdentifierMetadata(string vendorName, string resourceKey, int first, int vendorId, int productId) =>
            Item.Metadata.Add(new HardwareIdentifierMetadata(new HardwareIdentifier(first, vendorId, productId)));

        public void AddMetadata(XName key, object value) => Item.Metadata.Set(key, value);
    }
}
