/*
 * Tests FlexRioFamHelper and related types directly: the .fam INI parser, icon and resource-name
 * lookup by model, catalog item naming in FamCatalogItemInfo, the FamMetadata a host builds, and
 * the Kintex-7 VHDL package generator. Files come from TestFiles.WriteFam. It always writes a
 * [Common] section with manufacturer, model, CompatibleCLIPSockets and IOModuleID, followed by the
 * given extra lines.
 */
using System.Collections.Generic;
using System.IO;
using NationalInstruments.FlexRio.SystemDesign.Resources;
using NationalInstruments.FlexRio.SystemDesign.SystemDiagram;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using Xunit;

namespace NationalInstruments.FlexRio.SystemDesign.Tests
{
    public class FamHelperTests
    {
        [Fact]
        public void ParserSkipsConstraintSectionsReadsKeysInAnyCaseAndStripsTheIdPrefix()
        {
            // The main section uses a lowercase key, and the constraints section holds different
            // values for VccoLevel and Stage0Delay that must not win.
            var path = TestFiles.WriteFam(TestFiles.NewFolder(), "a.fam", "NI", "5782", "0x109375BC",
                "[FlexRIO-K7IOModule]\nvccolevel=1.8\n[FlexRIO-K7IOModule Constraints]\nVccoLevel=9.9\nStage0Delay=99\n");

            var parser = new FlexRioFamHelper.FlexRioFamParser(path);
            var details = parser.GetFlexRioFamDetailsKintex7();

            // Key lookup ignores case, so "VCCOLEVEL" finds the "vccolevel" entry.
            Assert.Equal("1.8", parser.GetValue("FlexRIO-K7IOModule", "VCCOLEVEL"));
            Assert.Equal("1.8", details.VccoLevel);
            // 99 from the constraints section is ignored, and the main section has no Stage0Delay,
            // so details report 10.
            Assert.Equal(10, details.Stage0Delay);
            // The "0x" prefix of IOModuleID=0x109375BC is stripped.
            Assert.Equal("109375BC", details.IoModuleId);
            Assert.Equal(new[] { "FlexRIO-K7IOModule", "FlexRIO-IOModule" }, details.CompatibleCLIPSockets);
            // A missing key in an existing section gives null, but a section the parser skipped
            // throws KeyNotFoundException.
            Assert.Null(parser.GetValue("Common", "NoSuchKey"));
            Assert.Throws<KeyNotFoundException>(() => parser.GetValue("FlexRIO-K7IOModule Constraints", "VccoLevel"));
        }

        [Fact]
        public void ParserReportsAFileThatCannotBeReadWithItsPath()
        {
            var path = Path.Combine(TestFiles.NewFolder(), "missing.fam");

            // An unreadable path surfaces as FamInformationNotFoundException, and its message
            // contains the path.
            var exception = Assert.Throws<FamInformationNotFoundException>(() => new FlexRioFamHelper.FlexRioFamParser(path));

            Assert.Contains(path, exception.Message);
        }

        /// <summary>
        /// Each row pins the type and parts icon for a model; the 6583 row shows that "Digital IO"
        /// uses the Digitizer parts icon.
        /// </summary>
        [Theory]
        [InlineData("5791", "Transceiver", "PartsView_Transceiver24x24.xml")]
        [InlineData("5782", "Transceiver", "PartsView_Transceiver24x24.xml")]
        [InlineData("5792", "Receiver", "PartsView_Receiver24x24.xml")]
        [InlineData("5793", "Transmitter", "PartsView_Transmitter24x24.xml")]
        [InlineData("5751B", "Digitizer", "PartsView_Digitizer24x24.xml")]
        [InlineData("6583 SE and LVDS", "Digital IO", "PartsView_Digitizer24x24.xml")]
        public void ModuleIconsTestTheModelInOrder(string model, string expectedType, string expectedPartsIcon)
        {
            Assert.Equal(expectedType, FlexRioFamHelper.GetModuleIcons(model, out var partsIcon, out _));
            Assert.EndsWith("/" + expectedPartsIcon, partsIcon);
        }

        [Fact]
        public void FamResourceNamesAreKeysOfThePluginResources()
        {
            // "NI 5772-01 (AC)" becomes "Fam577201AC": the "NI" prefix, spaces and punctuation are
            // dropped, then "DisplayName" or "ShortName" is appended. The assertions below check
            // that these keys exist in LocalizedStrings.
            FlexRioFamHelper.GetFamResourceName("NI 5772-01 (AC)", out var displayName, out var shortName);

            Assert.Equal("Fam577201ACDisplayName", displayName);
            Assert.Equal("Fam577201ACShortName", shortName);
            Assert.Equal("5772-01 Digitizer CLIP, AC Coupled", LocalizedStrings.ResourceManager.GetString(displayName));
            Assert.Equal("Kintex 7", LocalizedStrings.Kintex7);
        }

        [Fact]
        public void CatalogItemNameComesFromTheModuleIdTableOrFromVendorAndModel()
        {
            var folder = TestFiles.NewFolder();
            // The 5791 ID is in the table and gives NI_5791_K7. The unknown file gives "Acme_"
            // plus the model without '-', spaces or parentheses. Its ID "9A2B 7C3D" splits into
            // VendorID 0x9A2B and ProductID 0x7C3D.
            var known = new FamCatalogItemInfo(TestFiles.WriteFam(folder, "known.fam", "NI", "5791", "0x1093765A"));
            var unknown = new FamCatalogItemInfo(TestFiles.WriteFam(folder, "unknown.fam", "Acme", "AB-12 (x)", "9A2B 7C3D"));

            Assert.Equal("NI_5791_K7", known.CatalogItemName);
            Assert.Equal("Acme_AB12x", unknown.CatalogItemName);
            Assert.Equal(0x9A2B, unknown.VendorID);
            Assert.Equal(0x7C3D, unknown.ProductID);
        }

        /// <summary>
        /// The FAM metadata of the adapter item that the host built from a 5791 .fam file with the given lines.
        /// </summary>
        private static FamMetadata HostBuiltFamMetadata(string moreLines)
        {
            // Each call starts its own host, so each theory row and test reads its own
            // NI_5791.fam.
            var host = TestFiles.StartHost(new StringWriter(), folder => TestFiles.WriteFam(folder, "NI_5791.fam", "NI", "5791", "0x1093765A", moreLines));
            return FamMetadata.GetFrom(host.Catalog.GetItem(FlexRioCatalogConstants.Fam5791Kintex7XName).Metadata);
        }

        [Fact]
        public void FamMetadataOfAnAdapterItemHoldsItsFamValuesAndNeedsItsThreeRequiredKeys()
        {
            // missingFile sets only two of the three required keys (no FamFile), so GetFrom
            // returns null instead of partial metadata.
            var metadata = HostBuiltFamMetadata("[FlexRIO-K7IOModule]\nIoModSyncClock=NOT SUPPORTED\nIoModSyncClockSource=DStarA Clock\n");
            var missingFile = new CatalogMetadata();
            missingFile.Set(FamMetadataKeys.FamClipSockets, new List<string>());
            missingFile.Set(FamMetadataKeys.FamModuleId, "109375BC");

            Assert.Null(FamMetadata.GetFrom(missingFile));
            Assert.EndsWith("NI_5791.fam", metadata.FamFile);
            Assert.Equal(new[] { "FlexRIO-K7IOModule", "FlexRIO-IOModule" }, metadata.FamClipSockets);
            Assert.Equal("1093765A", metadata.FamModuleId);
            Assert.Equal("NOT SUPPORTED", metadata.IoModSyncClock);
            Assert.Equal("DStarA Clock", metadata.IoModSyncClockSource);
            // The file gives no VccoLevel, Stage0Delay or Stage33, and the metadata holds 3.3, 10
            // and 1 for them.
            Assert.Equal("3.3", metadata.VccoLevel);
            Assert.Equal(10, metadata.Stage0Delay);
            Assert.Equal(1, metadata.Stage33);
        }

        /// <summary>
        /// Each row pairs a VCCO level with the DAC code expected for it, and a clock name with its
        /// source bit. A null clock disables clock sync and gives source bit '0'.
        /// </summary>
        [Theory]
        [InlineData("2.5", "DStarA Clock", "'1'", "6080")]
        [InlineData("3.3", "PXI Clk10 MHz Clock", "'0'", "07A9")]
        [InlineData("1.2", null, "'0'", "F0DE")]
        public void PackageGeneratorWritesTheVhdlConstants(string vccoLevel, string clock, string clockSourceBit, string dacCode)
        {
            var metadata = HostBuiltFamMetadata($"[FlexRIO-K7IOModule]\nVccoLevel={vccoLevel}\nFamVccoStage=2\nFam12vStage=3\nFam3v3Stage=4\nStage0Delay=5\nStage1Delay=6\nStage2Delay=7\n");

            // The clock is passed apart from the metadata; its null check alone decides
            // kEnableTbClockSync.
            var package = new FlexRioFamHelper.FlexRioKintex7PackageGenerator(metadata, clock).ToString();

            // The expected ID is the module ID without its "0x" prefix.
            Assert.Contains("kExpectedTbId   : std_logic_vector(31 downto 0) := X\"1093765A\";", package);
            Assert.Contains("kEnableTbClockSync : std_logic := " + (clock == null ? "'0'" : "'1'") + ";", package);
            Assert.Contains("kTbClockSrcSel  : std_logic := " + clockSourceBit + ";", package);
            Assert.Contains($"kVccoVoltage : string := \"{vccoLevel}\";", package);
            Assert.Contains($"kBitstreamVcco : std_logic_vector(15 downto 0) := X\"{dacCode}\";", package);
            // These are exact substrings with newline and two-space indent, so the generator must
            // write the stages in this order, and the delays in descending order 2, 1, 0.
            Assert.Contains("kFamVccoStage : integer := 2;\n  constant kFam12vStage : integer := 3;\n  constant kFam3v3Stage : integer := 4;", package);
            Assert.Contains("kStage2Delay : natural := 7;\n  constant kStage1Delay : natural := 6;\n  constant kStage0Delay : natural := 5;", package);
        }
    }
}
