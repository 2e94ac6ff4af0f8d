// Stand-in for the host: the system model kinds and symbols, the name and symbol validation, the
// services of hardware and software management, and the system API back end that reads the
// hardware (not on this machine) from a plain text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SystemModel
{
    public class AccessoryKind : ProcessKind
    {
    }

    public class AccessorySlotKind : ProcessKind
    {
    }

    public class TargetKind : ProcessKind
    {
    }

    public class SlotKind : ProcessKind
    {
    }

    public static class Symbols
    {
        internal static readonly XNamespace HostNamespace = "urn:host/SystemModel";

        public static readonly DynamicPropertySymbol<string> AliasName = DynamicPropertySymbol.CreateBuilder<string>("AliasName", HostNamespace).ToSymbol();
        public static readonly DynamicPropertySymbol<string> DefaultAliasName = DynamicPropertySymbol.CreateBuilder<string>("DefaultAliasName", HostNamespace).ToSymbol();
        public static readonly DynamicPropertySymbol<string> ModelName = DynamicPropertySymbol.CreateBuilder<string>("ModelName", HostNamespace).ToSymbol();
    }

    public interface IValidateNameService
    {
        /// <summary>
        /// The message that rejects the name, or null when the name is valid.
        /// </summary>
        string ValidateName(string name);
    }

    public sealed class CheckForInvalidCharactersService : IValidateNameService
    {
        private readonly Regex _validName;
        private readonly string _invalidCharacters;

        public CheckForInvalidCharactersService(string validNamePattern, string invalidCharacters)
        {
            _validName = new Regex(validNamePattern);
            _invalidCharacters = invalidCharacters;
        }

        public string ValidateName(string name) =>
            _validName.IsMatch(name) ? null : $"\"{name}\" may not contain any of these characters: {string.Join(" ", _invalidCharacters.ToCharArray())}";
    }

    public abstract class ValidationService
    {
        public abstract IEnumerable<string> Validate(ISystemModelContent content);
    }

    public sealed class SymbolContractValidationService : ValidationService
    {
        private readonly DynamicPropertySymbol[] _requiredSymbols;

        public SymbolContractValidationService(params DynamicPropertySymbol[] requiredSymbols) => _requiredSymbols = requiredSymbols;

        public override IEnumerable<string> Validate(ISystemModelContent content) =>
            _requiredSymbols.Where(symbol => !content.IsValueSet(symbol)).Select(symbol => $"\"{content.Name}\" has no {symbol.Name.LocalName}");
    }
}

namespace NationalInstruments.Pxi.SystemModel
{
    using NationalInstruments.SystemModel;

    public class PxiModuleKind : ProcessKind
    {
        public static readonly KindName Name = KindName.Get("Process.PxiModule", Symbols.HostNamespace.NamespaceName);
    }

    /// <summary>
    /// The connector that a PXI Express peripheral module plugs into.
    /// </summary>
    public sealed class PxiePeripheralConnectorCatalogItem
    {
    }

    public sealed class WithModuleMetadataAttribute : CatalogMetadataAttribute
    {
        public WithModuleMetadataAttribute(Type moduleType) => ModuleType = moduleType;

        public Type ModuleType { get; }
    }
}

namespace NationalInstruments.SystemManagement
{
    using NationalInstruments.SystemModel;

    public static class DiscoverySymbols
    {
        public static readonly DynamicPropertySymbol<int> SupportedSelfTestModes = DynamicPropertySymbol.CreateBuilder<int>("SupportedSelfTestModes", Symbols.HostNamespace).ToSymbol();
    }

    public sealed record HardwareIdentifier(int First, int VendorId, int ProductId)
    {
        public override string ToString() => FormattableString.Invariant($"{First}:{VendorId}:{ProductId}");
    }

    public sealed class HardwareIdentifierMetadata
    {
        public HardwareIdentifierMetadata(HardwareIdentifier hardwareIdentifier) => HardwareIdentifier = hardwareIdentifier;

        public HardwareIdentifier HardwareIdentifier { get; }

        public static HardwareIdentifierMetadata GetFrom(CatalogMetadata metadata) => metadata.Get<HardwareIdentifierMetadata>();
    }

    public sealed class WithHardwareIdentifierMetadataAttribute : CatalogMetadataAttribute
    {
        private readonly HardwareIdentifier _hardwareIdentifier;

        public WithHardwareIdentifierMetadataAttribute(int first, int vendorId, int productId) =>
            _hardwareIdentifier = new HardwareIdentifier(first, vendorId, productId);

        public override object ToMetadata() => new HardwareIdentifierMetadata(_hardwareIdentifier);
    }

    public interface IDiscoveryResource
    {
        string UniqueName { get; }
        string Tag { get; }
    }

    public interface IDiscoveryCreationService<TBackEnd>
    {
        IEnumerable<string> SupportedTags { get; }
        void CreateContentForResource(TBackEnd backEnd, IDiscoveryResource resource, IDiscoveryCreationContext context);
    }

    public interface IDiscoveryCreationContext
    {
        ISystemModelContent GetAssociatedContentForResource(IDiscoveryResource resource);
        ISystemModelContent CreateContentForResource(IDiscoveryResource resource, XName catalogItemName, string uniqueName);
    }

    public interface IDiscoveryConnectionContext
    {
        IDiscoveryResource GetAssociatedResourceForContent(ISystemModelContent content);
        ISystemModelContent GetAssociatedContentForResource(IDiscoveryResource resource);
        void ReparentContent(ISystemModelContent newParent, ISystemModelContent content);
    }

    public interface IDiscoveryConnectionProcessService<TBackEnd>
    {
        void ConnectContent(ISystemModelContent content, TBackEnd backEnd, IDiscoveryConnectionContext context);
    }

    public interface IDiscoveryModificationContext
    {
        void SetValue<T>(ISystemModelContent content, DynamicPropertySymbol<T> symbol, T value);
        void UpdateSymbolFromBag<T>(IReadOnlyPropertyBag bag, AttributeTag tag, DynamicPropertySymbol<T> symbol, ISystemModelContent content, Func<AttributeValue, T> convert);
    }

    public interface IHardwareMatchComparer
    {
        bool Matches(ISystemModelContent expected, ISystemModelContent found);
    }

    /// <summary>
    /// Two contents match when their child slots have the same names in the same order.
    /// </summary>
    public abstract class HardwareMatchComparer : IHardwareMatchComparer
    {
        public bool Matches(ISystemModelContent expected, ISystemModelContent found) =>
            GetChildSlots(expected).Select(slot => slot.Name).SequenceEqual(GetChildSlots(found).Select(slot => slot.Name));

        protected abstract IEnumerable<IProcess> GetChildSlots(ISystemModelContent parent);
    }

    [Flags]
    public enum PlatformSupportType
    {
        Windows = 1,
        NationalInstrumentsLinux = 2,
        NationalInstrumentsLinuxRT = 4,
    }

    public sealed class HardwareDriverPackageInfo
    {
        private HardwareDriverPackageInfo(string name, string displayName, string minimumRequiredVersion, PlatformSupportType supportedPlatforms)
        {
            Name = name;
            DisplayName = displayName;
            MinimumRequiredVersion = minimumRequiredVersion;
            SupportedPlatforms = supportedPlatforms;
        }

        public string Name { get; }
        public string DisplayName { get; }
        public string MinimumRequiredVersion { get; }
        public PlatformSupportType SupportedPlatforms { get; }

        public static Builder CreateBuilder(string name, string displayName) => new Builder(name, displayName);

        public sealed class Builder
        {
            private readonly string _name;
            private readonly string _displayName;
            private string _minimumRequiredVersion;
            private PlatformSupportType _supportedPlatforms;

            internal Builder(string name, string displayName)
            {
                _name = name;
                _displayName = displayName;
            }

            public Builder WithMinimumRequiredVersion(string version)
            {
                _minimumRequiredVersion = version;
                return this;
            }

            public Builder WithSupportedPlatforms(PlatformSupportType platforms)
            {
                _supportedPlatforms = platforms;
                return this;
            }

            public HardwareDriverPackageInfo Build() => new HardwareDriverPackageInfo(_name, _displayName, _minimumRequiredVersion, _supportedPlatforms);
        }
    }

    public abstract class RequiredSoftwareService
    {
        public abstract IEnumerable<HardwareDriverPackageInfo> GetRequiredSoftware(ISystemModelContent content);
    }

    public sealed class SimpleRequiredSoftwareService : RequiredSoftwareService
    {
        private readonly HardwareDriverPackageInfo[] _packages;

        public SimpleRequiredSoftwareService(IEnumerable<HardwareDriverPackageInfo> packages) => _packages = packages.ToArray();

        public override IEnumerable<HardwareDriverPackageInfo> GetRequiredSoftware(ISystemModelContent content) => _packages;
    }
}

namespace NationalInstruments.SystemApi
{
    public enum PropertyType
    {
        String,
        UnsignedInt,
    }

    public sealed record AttributeTag(int Id, PropertyType Type);

    public sealed record AttributeValue(AttributeTag Tag, object Value);

    public interface IReadOnlyPropertyBag
    {
        HardwareIdentifier GetHardwareIdentifier();
        string GetDiscoveryAddressItemUniqueName();
        string GetItemNameForHighestWeightedExpert(string[] experts);
        bool TryGetValue(AttributeTag tag, out AttributeValue value);
    }

    public sealed class PropertyBag : IReadOnlyPropertyBag
    {
        private readonly string _uniqueName;
        private readonly HardwareIdentifier _hardwareIdentifier;

        public PropertyBag(string uniqueName, HardwareIdentifier hardwareIdentifier)
        {
            _uniqueName = uniqueName;
            _hardwareIdentifier = hardwareIdentifier;
        }

        /// <summary>
        /// Attribute values as text, by attribute id; a tag's property type says how to read one.
        /// </summary>
        public IDictionary<int, string> Attributes { get; } = new Dictionary<int, string>();
        public IList<(string Expert, string ItemName, double Weight)> Experts { get; } = new List<(string, string, double)>();

        public HardwareIdentifier GetHardwareIdentifier() => _hardwareIdentifier;

        public string GetDiscoveryAddressItemUniqueName() => _uniqueName;

        public string GetItemNameForHighestWeightedExpert(string[] experts) =>
            Experts.Where(e => experts.Contains(e.Expert)).OrderByDescending(e => e.Weight).Select(e => e.ItemName).FirstOrDefault();

        public bool TryGetValue(AttributeTag tag, out AttributeValue value)
        {
            value = Attributes.TryGetValue(tag.Id, out var text)
                ? new AttributeValue(tag, tag.Type == PropertyType.UnsignedInt ? uint.Parse(text, CultureInfo.InvariantCulture) : text)
                : null;
            return value != null;
        }
    }
}

namespace NationalInstruments.SystemApi.SystemManagement
{
    public interface ISystemApiBackEnd
    {
        IDiscoveryResource GetLinkParentForResource(IDiscoveryResource resource);
        IReadOnlyPropertyBag GetBagForResource(IDiscoveryResource resource);
    }

    public enum ResourceChangeMode
    {
        Immediate,
        Deferred,
    }

    public sealed class ResourceChangeDescriptor
    {
        public ResourceChangeDescriptor(IDiscoveryResource resource, ResourceChangeMode mode)
        {
            Resource = resource;
            Mode = mode;
        }

        public IDiscoveryResource Resource { get; }
        public ResourceChangeMode Mode { get; }
    }

    public interface IResourceChangeContext
    {
    }

    public abstract class SystemApiResourceChangeService
    {
        public void UpdateContent(ISystemApiBackEnd backEnd, ISystemModelContent content, IDiscoveryResource resource, IDiscoveryModificationContext context) =>
            UpdateContentFromBag(backEnd, content, backEnd.GetBagForResource(resource), context);

        /// <summary>
        /// Writes a change to the resource's bag at deployment; false when the service does not
        /// support the change's mode.
        /// </summary>
        public bool ApplyChange(ISystemApiBackEnd backEnd, ResourceChangeDescriptor changeDescriptor, PropertyBag bag, IResourceChangeContext context)
        {
            if (!SupportsChangeModeForDeployment(changeDescriptor.Mode))
            {
                return false;
            }
            ApplyChangeToBag(backEnd, changeDescriptor, bag, context);
            return true;
        }

        protected abstract void UpdateContentFromBag(ISystemApiBackEnd backEnd, ISystemModelContent content, IReadOnlyPropertyBag bag, IDiscoveryModificationContext context);

        protected abstract bool SupportsChangeModeForDeployment(ResourceChangeMode mode);

        protected abstract void ApplyChangeToBag(ISystemApiBackEnd backEnd, ResourceChangeDescriptor changeDescriptor, PropertyBag bag, IResourceChangeContext context);
    }

    public static class SystemApiKindServiceUtilities
    {
        public static void RegisterSystemApiResourceChangeService<TKind>(IProcessServiceBuilderHelper helper, SystemApiResourceChangeService service) where TKind : ProcessKind =>
            helper.RegisterService<SystemApiResourceChangeService, TKind>(service);
    }

    public sealed class DiscoveryResource : IDiscoveryResource
    {
        public DiscoveryResource(string uniqueName, string parentName, string tag, PropertyBag bag)
        {
            UniqueName = uniqueName;
            ParentName = parentName;
            Tag = tag;
            Bag = bag;
        }

        public string UniqueName { get; }
        public string ParentName { get; }
        public string Tag { get; }
        public PropertyBag Bag { get; }
    }

    /// <summary>
    /// The stand-in for the hardware: one resource a line, "#" starts a comment, columns separated
    /// by "|": unique name | parent's unique name, or - for the system | tag |
    /// first:vendor:product | expert=item@weight, ... | attribute id=value, ...
    /// </summary>
    public sealed class HardwareFileBackEnd : ISystemApiBackEnd
    {
        public const string SystemName = "-";

        /// <summary>
        /// The system, which every resource with the parent "-" sits under.
        /// </summary>
        public static readonly DiscoveryResource SystemResource = new DiscoveryResource(SystemName, null, null, null);

        private HardwareFileBackEnd(List<DiscoveryResource> resources) => Resources = resources;

        public IReadOnlyList<DiscoveryResource> Resources { get; }

        public static HardwareFileBackEnd Load(string path)
        {
            var resources = new List<DiscoveryResource>();
            var lineNumber = 0;
            foreach (var line in File.ReadLines(path))
            {
                lineNumber++;
                var text = line.Split('#')[0].Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                try
                {
                    resources.Add(ParseResource(text));
                }
                catch (FormatException e)
                {
                    throw new FormatException($"{path}:{lineNumber}: {e.Message}");
                }
            }
            return new HardwareFileBackEnd(resources);
        }

        private static DiscoveryResource ParseResource(string text)
        {
            var columns = text.Split('|').Select(column => column.Trim()).ToArray();
            if (columns.Length < 4 || columns.Length > 6 || columns.Take(4).Any(column => column.Length == 0))
            {
                throw new FormatException("expected: name | parent or - | tag | first:vendor:product | experts | attributes");
            }
            var id = columns[3].Split(':').Select(ParseInt).ToArray();
            if (id.Length != 3)
            {
                throw new FormatException($"hardware id \"{columns[3]}\" is not first:vendor:product");
            }
            var bag = new PropertyBag(columns[0], new HardwareIdentifier(id[0], id[1], id[2]));
            foreach (var expert in Entries(columns, 4))
            {
                var match = Regex.Match(expert, @"^(.+)=(.+)@(.+)$");
                if (!match.Success)
                {
                    throw new FormatException($"expert \"{expert}\" is not name=item@weight");
                }
                bag.Experts.Add((match.Groups[1].Value, match.Groups[2].Value, double.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture)));
            }
            foreach (var attribute in Entries(columns, 5))
            {
                var pair = attribute.Split('=');
                if (pair.Length != 2)
                {
                    throw new FormatException($"attribute \"{attribute}\" is not id=value");
                }
                bag.Attributes[ParseInt(pair[0])] = pair[1].Trim();
            }
            return new DiscoveryResource(columns[0], columns[1], columns[2], bag);
        }

        private static IEnumerable<string> Entries(string[] columns, int index) =>
            columns.Length > index ? columns[index].Split(',').Select(entry => entry.Trim()).Where(entry => entry.Length > 0) : Enumerable.Empty<string>();

        private static int ParseInt(string text) => int.Parse(text.Trim(), CultureInfo.InvariantCulture);

        public IDiscoveryResource GetLinkParentForResource(IDiscoveryResource resource) =>
            resource is DiscoveryResource { ParentName: var parentName }
                ? (parentName == SystemName ? SystemResource : Resources.FirstOrDefault(r => r.UniqueName == parentName))
                : null;

        public IReadOnlyPropertyBag GetBagForResource(IDiscoveryResource resource) => ((DiscoveryResource)resource).Bag;
    }
}
