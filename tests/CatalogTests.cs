/*
 * Checks the catalog that the host builds from the plugin assembly and a folder of .fam files. It
 * covers the module items with their slot, kind and metadata, the adapter items read from .fam
 * files, the palette tree, and the kinds, symbols and schema that get registered. The constructor
 * gives every test a fresh host. It adds broken.fam beside the two adapter files that
 * TestFiles.StartHost writes, so the log can be searched for the error that file causes. Tests
 * look items up by XName through RootProcess, which requires each item to have exactly one root
 * process.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.DynamicProperties;
using NationalInstruments.FlexRio.SystemDesign.FlexRio.Model.Properties;
using NationalInstruments.FlexRio.SystemDesign.SystemDiagram;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.SourceModel;
using NationalInstruments.Pxi.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using Xunit;

namespace NationalInstruments.FlexRio.SystemDesign.Tests
{
    public class CatalogTests
    {
        /// <summary>
        /// Collects the host's messages; AdapterItemsComeFromFamFilesAndABadFileIsReported searches
        /// it for the broken.fam error.
        /// </summary>
        private readonly StringWriter _log = new StringWriter();
        private readonly Host _host;

        public CatalogTests()
        {
            // broken.fam has a [FlexRIO-K7IOModule] section but no [Common] section, so reading it
            // fails with the missing-key message asserted later, while the other .fam files still
            // load.
            _host = TestFiles.StartHost(_log, folder => File.WriteAllText(Path.Combine(folder, "broken.fam"), "[FlexRIO-K7IOModule]\nVccoLevel=1.2\n"));
        }

        /// <summary>
        /// Single throws when the item has zero or several root processes, so a malformed item
        /// fails the test at the lookup.
        /// </summary>
        private Process RootProcess(XName name) => (Process)_host.Catalog.GetItem(name).RootProcesses().Single();

        [Fact]
        public void ModuleItemsAreBuiltWithTheirSlotValuesAndMetadata()
        {
            var module = RootProcess(FlexRioCatalogConstants.Fpga7975R);
            var digital = RootProcess(FlexRioCatalogConstants.Fpga656932);

            // Counts the module items, meaning those in the FlexRIO schema namespace whose local
            // name starts with "PXIe-"; adding or removing a module changes this count of six.
            Assert.Equal(6, _host.Catalog.Items.Count(item => item.Name.NamespaceName == FlexRioSystemModelNamespaceSchema.XmlNamespaceName && item.Name.LocalName.StartsWith("PXIe-")));
            Assert.IsType<FlexRioFamModuleKind>(module.Kind);
            Assert.Equal("PXI FlexRIO FPGA Module", module.GetValue(Symbols.AliasName));
            Assert.Equal("PXI FlexRIO FPGA Module", module.GetValue(Symbols.DefaultAliasName));
            Assert.Equal("NI PXIe-7975R", module.GetValue(Symbols.ModelName));
            // The FAM-capable module has exactly one subprocess, the FamSlot accessory slot, which
            // is where discovery puts an adapter in DiscoveryTests.
            var slot = Assert.Single(module.Subprocesses);
            Assert.Equal("FamSlot", slot.Name);
            Assert.True(slot.IsKind<FamAccessorySlotKind>());
            // The same identifier triple appears on the PXI1Slot2 entry of the hardware text in
            // DiscoveryTests, which is why that resource becomes this item.
            Assert.Equal(new HardwareIdentifier(1, 4243, 30391), HardwareIdentifierMetadata.GetFrom(module.GetMetadata()).HardwareIdentifier);
            Assert.Equal(typeof(PxiePeripheralConnectorCatalogItem), module.GetMetadata().Get<WithModuleMetadataAttribute>().ModuleType);

            // The digital module has no adapter slot and reports 1 for its supported self-test
            // modes.
            Assert.IsType<FlexRioDigitalModuleKind>(digital.Kind);
            Assert.Equal(1, digital.GetValue(DiscoverySymbols.SupportedSelfTestModes));
            Assert.Empty(digital.Subprocesses);
        }

        [Fact]
        public void AdapterItemsComeFromFamFilesAndABadFileIsReported()
        {
            // This item comes from the NI_5782.fam written by StartHost; its module ID is found in
            // the ID table, so the item gets the constant name.
            var item = _host.Catalog.GetItem(FlexRioCatalogConstants.Fam5782Kintex7XName);
            var adapter = RootProcess(item.Name);
            var palette = item.Metadata.Get<WithPaletteDisplayInfoMetadataAttribute>();

            Assert.IsType<FamKind>(adapter.Kind);
            // The alias "Transceiver" is the type that FlexRioFamHelper.GetModuleIcons gives for
            // model "5782" in FamHelperTests.
            Assert.Equal("Transceiver", adapter.GetValue(Symbols.AliasName));
            Assert.Equal("5782", adapter.GetValue(Symbols.ModelName));
            Assert.Equal(new HardwareIdentifier(13, 4243, 30140), HardwareIdentifierMetadata.GetFrom(item.Metadata).HardwareIdentifier);
            Assert.Equal("5782 Transceiver CLIP", palette.DisplayName);
            Assert.Equal("5782", palette.ShortName);
            Assert.Equal(new[] { FlexRioAdapterModulesCategory.Name.ToString() }, palette.ParentCategories);
            Assert.EndsWith("Palette_Transceiver40x40.xml", palette.PaletteIconPath);
            Assert.EndsWith("PartsView_Transceiver24x24.xml", item.Metadata.Get<WithDiagramIconsMetadataAttribute>().PartsViewIconPath);
            Assert.Equal("NI_5782_K7", item.Metadata.Get<WithContextHelpMetadataAttribute>().TargetId);

            // Acme.fam's module ID is not in the table, so the name is built from vendor and model
            // with spaces dropped: "Acme Instruments" and "6583 SE and LVDS" give
            // AcmeInstruments_6583SEandLVDS.
            var fromVendor = RootProcess(FlexRioSystemModelNamespaceSchema.XmlNamespace + "AcmeInstruments_6583SEandLVDS");
            Assert.Equal("Digital IO", fromVendor.GetValue(Symbols.AliasName));
            // The failure is logged with the file name in front, and the catalog still loads.
            Assert.Contains("broken.fam: The given key '[Common]' was not present", _log.ToString());
        }

        [Fact]
        public void PaletteHoldsTheModulesByWeightAndTheAdaptersUnderAdapterModules()
        {
            var top = Assert.Single(_host.GetPalette());

            Assert.Equal(PxiFlexRIOCustomInstrumentsAndProcessingPaletteCategory.Name.ToString(), top.Name);
            Assert.Equal("PXI FlexRIO Custom Instruments and Processing", top.Info.DisplayName);
            // Modules come first in the asserted order, then the adapter category, which has no
            // short name and so shows as null.
            Assert.Equal(
                new[] { "PXIe-7971", "PXIe-7972", "PXIe-7975/7975R", "PXIe-7976/7976R", "PXIe-5782R", "PXIe-5783R", null },
                top.Children.Select(child => child.Info.ShortName));
            // Last depends on the adapter category staying after all module entries.
            var adapterModules = top.Children.Last();
            Assert.Equal("FlexRIO Adapter Modules", adapterModules.Info.DisplayName);
            // Only the two good adapters appear, with the 6583 entry first; broken.fam adds no
            // entry.
            Assert.Equal(
                new[] { "6583 Transceiver CLIP, VHDCI-50, SE and LVDS Mixed", "5782 Transceiver CLIP" },
                adapterModules.Children.Select(child => child.Info.DisplayName));
        }

        [Fact]
        public void KindsSymbolsAndSchemaAreRegistered()
        {
            // Single fails if the plugin registers more than one schema.
            var schema = Assert.Single(_host.Schemas);

            // Both sides are sorted by name, so registration order does not matter, but the set
            // must be exactly these six kinds.
            Assert.Equal(
                new[] { typeof(FamKind), typeof(FamAccessorySlotKind), typeof(FlexRioPxiModuleKind), typeof(FlexRioFamModuleKind), typeof(FlexRioDigitalModuleKind), typeof(FlexRioModuleKind) }.OrderBy(t => t.Name),
                _host.Kinds.OrderBy(t => t.Name));
            // The symbols are compared in order; the cast makes the array's element type
            // DynamicPropertySymbol.
            Assert.Equal(new[] { FlexRioSymbols.ResourceName, (DynamicPropertySymbol)FlexRioSymbols.FpgaFamily }, _host.Symbols);
            Assert.False(FlexRioSymbols.FpgaFamily.IsSemantic);
            Assert.Equal(FlexRioSystemModelNamespaceSchema.XmlNamespaceName, schema.NamespaceName);
            Assert.Equal("4.7.0f0", schema.Version.ToPhaseString());
            Assert.Equal("4.7.0d0", schema.OldestCompatibleVersion.ToPhaseString());
            Assert.True(schema.OldestCompatibleVersion < schema.Version);
            Assert.Equal("Adapter Modules", schema.FeatureSetName);
        }
    }
}
