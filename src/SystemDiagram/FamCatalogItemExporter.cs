using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.FlexRio.SystemDesign.Resources;
using NationalInstruments.FlexRio.SystemDesign.SystemManagement;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.SourceModel;
using NationalInstruments.SystemModel;
using NationalInstruments.SystemModel.Internal;
using NationalInstruments.SystemModel.Exporting;
using NationalInstruments.SystemModel.HardwareResources;
using AccessModifier = NationalInstruments.SourceModel.CatalogAccessModifier;
namespace NationalInstruments.FlexRio.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Builds a dynamic catalog item from each ".fam" file that is found.
    /// </summary>
    [ExportDynamicComposition(typeof(FamCatalogItemExporter), new[] { ".fam" })]
    internal class FamCatalogItemExporter : DynamicCatalogItemExporter<FamCatalogItemInfo>
    {
        /// <summary>
        /// This method is called to discover new catalog items (such as fam modules).
        /// The way it works is that it searches for a set of known file types, and it
        /// deserializes "catalogItem" instances (the file type is specified in the export metadata).
        /// </summary>
        /// <param name="filePath">A file being inspected.</param>
        /// <returns>A list of catalog items to be discovered.</returns>
        protected override IEnumerable<FamCatalogItemInfo> Deserialize(string filePath)
        {
            // Each file yields exactly one catalog item; parsing happens in the constructor, so a
            // bad file fails here.
            yield return new FamCatalogItemInfo(filePath);
        }

        /// <summary>
        /// This method creates the GPP that constitutes a catalog item.
        /// </summary>
        /// <param name="builder">A dynamic catalog item builder.</param>
        /// <param name="deserializedCatalogItem">The deserialized catalog item (<see cref="FamCatalogItemInfo"/>).</param>
        protected override void Build(IDynamicCatalogItemBuilder builder, FamCatalogItemInfo deserializedCatalogItem)
        {
            var helper = new FlexRioCatalogBuilderHelper();
            helper.BuildFam(FlexRioFamHelper.GetModuleType(deserializedCatalogItem.ModelName),
                deserializedCatalogItem.CatalogItemName, deserializedCatalogItem.ModelName, builder);
        }

        /// <summary>
        /// Dynamic catalog builders move all metadata out of line, and then create a proper file system structure.
        /// Code in this method builds all required metadata for the catalog item.
        /// </summary>
        protected override void AddMetadata(IDynamicCatalogMetadataBuilder builder, FamCatalogItemInfo deserializedCatalogItem)
        {
            FlexRioFamHelper.GetFamResourceName(deserializedCatalogItem.ModelName, out var displayNameResourceKey, out var shortNameResourceKey);

            builder.AddPaletteDisplayInfoMetadata(typeof(FamCatalogItemExporter), displayNameResourceKey);
            builder.AddPaletteDisplayInfoMetadataShortNameResourceKey(shortNameResourceKey);
            // The category name is read by reflection from the public static "Name" field; a
            // missing field or a value that is not an XName throws.
            var adapterModulesInfo = typeof(FlexRioAdapterModulesCategory).GetField("Name", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static);
            builder.AddPaletteDisplayInfoMetadataParentCategories(new[] { ((XName)adapterModulesInfo.GetValue(null)).ToString() });

            FlexRioFamHelper.GetModuleIcons(deserializedCatalogItem.ModelName, out var partsIconPath, out var paletteIconPath);
            // The palette icon slot gets the palette icon, and the small icon slot gets the parts
            // view icon. Swapping them would change what each view shows.
            builder.AddPaletteDisplayInfoMetadataPaletteIconPath(paletteIconPath);
            builder.AddPaletteDisplayInfoMetadataSmallIconPath(partsIconPath);

            builder.AddDiagramIconsMetadataIconViewIconPath(partsIconPath);
            builder.AddDiagramIconsMetadataPartsViewIconPath(partsIconPath);

            builder.AddContextHelpMetadata(deserializedCatalogItem.CatalogItemName, "Model");
            // The vendor and product IDs here are what the discovery service compares against
            // found hardware, so they must stay consistent with how a FAM's module ID is split.
            builder.AddHardwareIdentifierMetadata(deserializedCatalogItem.VendorName, shortNameResourceKey, 13, deserializedCatalogItem.VendorID, deserializedCatalogItem.ProductID);

            // The FAM details that FamMetadata.GetFrom reads back, each with the type it reads.
            var famDetails = deserializedCatalogItem.FamDetails;
            builder.AddMetadata(FamMetadataKeys.FamFile, deserializedCatalogItem.FamFile);
            builder.AddMetadata(FamMetadataKeys.FamClipSockets, deserializedCatalogItem.ClipSocket);
            builder.AddMetadata(FamMetadataKeys.FamModuleId, famDetails.IoModuleId);
            builder.AddMetadata(FamMetadataKeys.IoModSyncClock, famDetails.IoModuleSyncClock);
            builder.AddMetadata(FamMetadataKeys.IoModSyncClockSource, famDetails.IoModuleSyncClockSource);
            builder.AddMetadata(FamMetadataKeys.VccoLevel, famDetails.VccoLevel);
            builder.AddMetadata(FamMetadataKeys.VccoStage, famDetails.FamVccoStage);
            builder.AddMetadata(FamMetadataKeys.Stage33, famDetails.Fam33Stage);
            builder.AddMetadata(FamMetadataKeys.Stage12, famDetails.Fam12Stage);
            builder.AddMetadata(FamMetadataKeys.Stage0Delay, famDetails.Stage0Delay);
            builder.AddMetadata(FamMetadataKeys.Stage1Delay, famDetails.Stage1Delay);
            builder.AddMetadata(FamMetadataKeys.Stage2Delay, famDetails.Stage2Delay);
        }
    }

    /// <summary>
    /// Fields parsed from one FAM file that are used to build and describe its catalog item.
    /// </summary>
    internal class FamCatalogItemInfo : IDeserializedCatalogItemMetadata
    {
        private string _famFile;
        private FlexRioFamHelper.FlexRioFamParser _famParser;
        private FlexRioFamDetailsKintex7 _famDetails;

        private string _catalogItemName;
        private string _modelName;
        private string _vendorName;
        private int _vendorId;
        private int _productId;
        private uint _moduleId;
        private string _defaultClip;
        private List<string> _clipSocket;

        public FamCatalogItemInfo(string famFile)
        {
            _clipSocket = new List<string>();

            _famFile = famFile;
            _famParser = new FlexRioFamHelper.FlexRioFamParser(famFile);
            _famDetails = _famParser.GetFlexRioFamDetailsKintex7();

            _modelName = _famDetails.Model;
            _vendorName = _famDetails.Manufacturer;
            _defaultClip = _famDetails.DefaultClip;
            // IoModuleId is hexadecimal and may contain whitespace, which is removed before
            // parsing. For example "1093 7A2B" becomes 0x10937A2B.
            _moduleId = Convert.ToUInt32(Regex.Replace(_famDetails.IoModuleId, @"\s+", String.Empty), 16);
            // The high 16 bits give the vendor ID and the low 16 bits the product ID. For
            // 0x10937A2B that is 0x1093 and 0x7A2B.
            _vendorId = (int)(_moduleId >> 16);
            _productId = (int)_moduleId & 0xFFFF;

            // GetFamName may supply a fixed catalog name for a module ID; when it returns
            // null, the name is built from vendor and model.
            string famName = FlexRioFamHelper.GetFamName(FamDetails.IoModuleId);
            if(famName != null)
            { 
                _catalogItemName = famName;
            }
            else
            {
                string constructedString = _vendorName + "_" + _modelName;
                // Whitespace, parentheses and hyphens are removed so the name can be used as an
                // XName local name. For example "Acme_AB-12 (x)" becomes "Acme_AB12x".
                _catalogItemName = Regex.Replace(constructedString, @"\s+|\(+|\)+|-+", String.Empty);
            }

            foreach (string socket in _famDetails.CompatibleCLIPSockets)
            {
                _clipSocket.Add(socket);
            }
        }

        public string FamFile { get { return _famFile; } }
        public FlexRioFamHelper.FlexRioFamParser FamParser { get { return _famParser; } }
        public FlexRioFamDetailsKintex7 FamDetails { get { return _famDetails; } }

        public string CatalogItemName { get { return _catalogItemName; } }
        public string ModelName { get { return _modelName; } }
        public string VendorName { get { return _vendorName; } }
        public int VendorID { get { return _vendorId; } }
        public int ProductID { get { return _productId; } }
        public string DefaultClip { get { return _defaultClip; } }
        public List<string> ClipSocket { get { return _clipSocket; } }

        /// <summary>
        /// The catalog item name is qualified with the FlexRio namespace and must match the names
        /// that discovery looks up.
        /// </summary>
        XName IDeserializedCatalogItemMetadata.CatalogItemName => XName.Get(_catalogItemName, FlexRioSystemModelNamespaceSchema.XmlNamespaceName);
        public XName KindName => XName.Get("Process.Fam", FlexRioSystemModelNamespaceSchema.XmlNamespaceName);
        public AccessModifier AccessModifier => AccessModifier.Public;
    }

}
