// Stand-in for the host: palette and diagram metadata, dynamic catalog items, context help and the
// configuration pane commands that the plug-in calls. It keeps what it is given and shows it as
// text; nothing here draws.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemModel.Exporting;
using NationalInstruments.SystemModel.Internal;

namespace NationalInstruments.SystemDiagram.SourceModel
{
    public interface IPaletteCategoryExport
    {
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportPaletteCategoryAttribute : ExportAttribute
    {
        public ExportPaletteCategoryAttribute(Type categoryType) : base(typeof(IPaletteCategoryExport)) => CategoryType = categoryType;

        public Type CategoryType { get; }
    }

    public interface ISystemHardwareContentService
    {
    }

    public sealed class SystemHardwareModuleResourceContentService : ISystemHardwareContentService
    {
    }

    public sealed class FirmwareSupportService
    {
        public FirmwareSupportService(object firmwareInfo, bool firstOption, bool secondOption, bool thirdOption)
        {
        }
    }
}

namespace NationalInstruments.SystemDiagram.Design
{
    public sealed class WithPaletteDisplayInfoMetadataAttribute : CatalogMetadataAttribute
    {
        public WithPaletteDisplayInfoMetadataAttribute(Type resourceType, string displayNameResourceKey)
        {
            ResourceType = resourceType;
            DisplayNameResourceKey = displayNameResourceKey;
        }

        public Type ResourceType { get; }
        public string DisplayNameResourceKey { get; }
        public string ShortNameResourceKey { get; set; }
        public string PaletteIconPath { get; set; }
        public string SmallIconPath { get; set; }
        public double Weight { get; set; }
        public Type ParentCategory { get; set; }

        /// <summary>
        /// The names of the parent categories; a ParentCategory type gives its static Name.
        /// </summary>
        public string[] ParentCategories { get; set; } = Array.Empty<string>();

        public string DisplayName => GetResourceString(ResourceType, DisplayNameResourceKey);
        public string ShortName => ShortNameResourceKey == null ? null : GetResourceString(ResourceType, ShortNameResourceKey);

        public override object ToMetadata()
        {
            if (ParentCategory != null)
            {
                ParentCategories = new[] { ParentCategory.GetField("Name").GetValue(null).ToString() };
            }
            return this;
        }
    }

    public sealed class WithDiagramIconsMetadataAttribute : CatalogMetadataAttribute
    {
        public string SearchIconPath { get; set; }
        public string PartsViewIconPath { get; set; }
        public string IconViewIconPath { get; set; }
    }

    public static class DeviceDetailsCommands
    {
        public static readonly ICommandEx Group = new TextCommandBuilder().WithLabelTitle("Device Details").WithUniqueId("Host", "DeviceDetails").ToCommand();
    }

    public static class CategoryLayoutFactory
    {
        public const string ForConfigurationPane = "configuration pane category";
    }
}

namespace NationalInstruments.MetaDiagram.SourceModel
{
    public interface ICatalogMetadataAddendum
    {
    }

    public interface ICatalogMetadataAddendum<TCatalogItemExport> : ICatalogMetadataAddendum
    {
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddMetadataToCatalogAttribute : ExportAttribute
    {
        public AddMetadataToCatalogAttribute(Type addendumType) : base(typeof(ICatalogMetadataAddendum)) => AddendumType = addendumType;

        public Type AddendumType { get; }
    }

    public sealed class WithContextHelpMetadataAttribute : CatalogMetadataAttribute
    {
        public WithContextHelpMetadataAttribute(string targetId, string targetType)
        {
            TargetId = targetId;
            TargetType = targetType;
        }

        public string TargetId { get; }
        public string TargetType { get; }
    }
}

namespace NationalInstruments.MetaDiagram.Design
{
    public sealed class ContextHelpProcessService
    {
        private readonly Func<string, ISystemModelContent, string> _getTargetId;

        public ContextHelpProcessService(Func<string, ISystemModelContent, string> getTargetId, string targetType)
        {
            _getTargetId = getTargetId;
            TargetType = targetType;
        }

        public string TargetType { get; }

        public string GetTargetId(ISystemModelContent content) => _getTargetId(TargetType, content);
    }

    public static class ContextHelpService
    {
        public static void RegisterContextHelpService<TKind>(IProcessServiceBuilderHelper helper, ContextHelpProcessService service) where TKind : ProcessKind =>
            helper.RegisterService<ContextHelpProcessService, TKind>(service);
    }

    public abstract class CommandContentService
    {
        public void CreateConfigurationPaneCommandContent(ICommandPresentationContext context, ISystemModelContent content) =>
            CreateConfigurationPaneCommandContentCore(context, content);

        protected abstract void CreateConfigurationPaneCommandContentCore(ICommandPresentationContext context, ISystemModelContent content);
    }
}

namespace NationalInstruments.SystemModel.Internal
{
    public interface IDynamicCatalogItemBuilder : ICatalogBuilderHelper
    {
    }
}

namespace NationalInstruments.SystemModel.Exporting
{
    public interface IDeserializedCatalogItemMetadata
    {
        XName CatalogItemName { get; }
        XName KindName { get; }
        CatalogAccessModifier AccessModifier { get; }
    }

    public interface IDynamicCatalogMetadataBuilder
    {
        void AddPaletteDisplayInfoMetadata(Type resourceType, string displayNameResourceKey);
        void AddPaletteDisplayInfoMetadataShortNameResourceKey(string shortNameResourceKey);
        void AddPaletteDisplayInfoMetadataParentCategories(string[] parentCategories);
        void AddPaletteDisplayInfoMetadataPaletteIconPath(string path);
        void AddPaletteDisplayInfoMetadataSmallIconPath(string path);
        void AddDiagramIconsMetadataIconViewIconPath(string path);
        void AddDiagramIconsMetadataPartsViewIconPath(string path);
        void AddContextHelpMetadata(string targetId, string targetType);
        void AddHardwareIdentifierMetadata(string vendorName, string resourceKey, int first, int vendorId, int productId);
        void AddMetadata(XName key, object value);
    }
}

namespace NationalInstruments.SystemModel.HardwareResources
{
    public abstract class DynamicCatalogItemExporter
    {
        /// <summary>
        /// Adds the catalog items that the file holds, each through a builder made for it.
        /// </summary>
        public abstract void ExportCatalogItems(string filePath, Func<IDeserializedCatalogItemMetadata, CatalogBuilder> createBuilder);
    }

    public abstract class DynamicCatalogItemExporter<T> : DynamicCatalogItemExporter where T : IDeserializedCatalogItemMetadata
    {
        public sealed override void ExportCatalogItems(string filePath, Func<IDeserializedCatalogItemMetadata, CatalogBuilder> createBuilder)
        {
            foreach (var deserializedCatalogItem in Deserialize(filePath))
            {
                var builder = createBuilder(deserializedCatalogItem);
                Build(builder, deserializedCatalogItem);
                AddMetadata(builder, deserializedCatalogItem);
            }
        }

        protected abstract IEnumerable<T> Deserialize(string filePath);

        protected abstract void Build(IDynamicCatalogItemBuilder builder, T deserializedCatalogItem);

        protected abstract void AddMetadata(IDynamicCatalogMetadataBuilder builder, T deserializedCatalogItem);
    }
}

namespace NationalInstruments.Composition
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportDynamicCompositionAttribute : ExportAttribute
    {
        public ExportDynamicCompositionAttribute(Type exporterType, string[] fileExtensions)
            : base(typeof(SystemModel.HardwareResources.DynamicCatalogItemExporter))
        {
            ExporterType = exporterType;
            FileExtensions = fileExtensions;
        }

        public Type ExporterType { get; }
        public string[] FileExtensions { get; }
    }
}

namespace NationalInstruments.Core
{
    public static class MonitorDataTypes
    {
        public const string FlexRioModule = "FlexRioModule";
    }
}

namespace NationalInstruments.Core.IO
{
    public static class LongPathFile
    {
        public static StreamReader OpenText(string path) => File.OpenText(path);
    }
}

namespace NationalInstruments.Shell
{
    public interface ICommandEx
    {
        string LabelTitle { get; }
        string UniqueId { get; }
        double Weight { get; }

        /// <summary>
        /// The label with the text of the command's symbol value for the content.
        /// </summary>
        string GetText(ISystemModelContent content);
    }

    public sealed class TextCommandBuilder
    {
        private string _labelTitle;
        private string _uniqueId;
        private double _weight;
        private bool _discoveryContentPreferred;
        private bool _discoveryContentRequired;
        private Func<ISystemModelContent, string> _valueText = content => string.Empty;

        public TextCommandBuilder WithLabelTitle(string labelTitle)
        {
            _labelTitle = labelTitle;
            return this;
        }

        public TextCommandBuilder WithUniqueId(string domain, string id)
        {
            _uniqueId = domain + "." + id;
            return this;
        }

        public TextCommandBuilder WithWeight(double weight)
        {
            _weight = weight;
            return this;
        }

        public TextCommandBuilder WithDiscoveryContentPreferred()
        {
            _discoveryContentPreferred = true;
            return this;
        }

        public TextCommandBuilder WithDiscoveryContentRequired()
        {
            _discoveryContentRequired = true;
            return this;
        }

        public TextCommandBuilder WithReadOnlySymbol<T>(DynamicPropertySymbol<T> symbol, Func<T, string> format = null)
        {
            _valueText = content => format != null ? format(content.GetValue(symbol)) : Convert.ToString(content.GetValue(symbol), CultureInfo.InvariantCulture);
            return this;
        }

        public ICommandEx ToCommand() =>
            new TextCommand(_labelTitle, _uniqueId, _weight, _discoveryContentPreferred, _discoveryContentRequired, _valueText);

        private sealed record TextCommand(string LabelTitle, string UniqueId, double Weight, bool DiscoveryContentPreferred, bool DiscoveryContentRequired, Func<ISystemModelContent, string> ValueText) : ICommandEx
        {
            public string GetText(ISystemModelContent content) =>
                LabelTitle.Contains("{0}", StringComparison.Ordinal) ? string.Format(CultureInfo.CurrentCulture, LabelTitle, ValueText(content)) : LabelTitle + ": " + ValueText(content);
        }
    }
}

namespace NationalInstruments.Design
{
    public interface ICommandPresentationContext
    {
        IDisposable AddConfigurationPaneContent();
        IDisposable AddGroup(ICommandEx group, string layout);
        void AddStatusButtonContent(ISystemModelContent content, string monitorDataType);
        void Add(ICommandEx command, string textFactory);
    }

    public static class StaticTextFactory
    {
        public const string ForConfigurationPane = "configuration pane static text";
    }

    /// <summary>
    /// Shows the configuration pane of one content as indented lines of text.
    /// </summary>
    public sealed class ConfigurationPaneContext : ICommandPresentationContext
    {
        private readonly ISystemModelContent _content;
        private int _depth;

        public ConfigurationPaneContext(ISystemModelContent content) => _content = content;

        public List<string> Lines { get; } = new List<string>();

        public IDisposable AddConfigurationPaneContent() => Open("Configuration pane");

        public IDisposable AddGroup(ICommandEx group, string layout) => Open(group.LabelTitle);

        public void AddStatusButtonContent(ISystemModelContent content, string monitorDataType) => Write($"Status: {content.Name} ({monitorDataType})");

        public void Add(ICommandEx command, string textFactory) => Write(command.GetText(_content));

        private void Write(string line) => Lines.Add(new string(' ', 2 * _depth) + line);

        private IDisposable Open(string title)
        {
            Write(title + ":");
            _depth++;
            return new Scope(() => _depth--);
        }

        private sealed class Scope : IDisposable
        {
            private Action _close;

            public Scope(Action close) => _close = close;

            public void Dispose()
            {
                _close?.Invoke();
                _close = null;
            }
        }
    }
}
