using NationalInstruments.FlexRio.SystemDesign.FlexRio.Model.Properties;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.FlexRio.SystemDesign.SystemDiagram
{
    // Parts View Icon and Palette Icon for PXIe-7976R
    internal static class Pxie7976_Icons
    {
        // Icon for the 7976R parts view
        public const string PartsViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/PartsView_FPGA24x24.xml";

        // Icon for the 7976R palette view
        public const string PaletteViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA40x40.xml";

        // Icon for the 7976R's small palette view
        public const string SmallPaletteViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA16x16.xml";
    }

    /// <summary>
    /// Provides display information for the PXIe-7976R instrument.
    /// </summary>
    [AddMetadataToCatalog(typeof(Pxie7976RDisplayInfo))]
    [WithPaletteDisplayInfoMetadata(
        typeof(Pxie7976RDisplayInfo),
        "Pxie7976DisplayName",
        ShortNameResourceKey = "Pxie7976ShortName",
        PaletteIconPath = Pxie7976_Icons.PaletteViewIcon,
        SmallIconPath = Pxie7976_Icons.SmallPaletteViewIcon,
        Weight = 0.33,
        ParentCategory = typeof(PxiFlexRIOCustomInstrumentsAndProcessingPaletteCategory))]
    [WithDiagramIconsMetadata(
        SearchIconPath = Pxie7976_Icons.PartsViewIcon,
        PartsViewIconPath = Pxie7976_Icons.PartsViewIcon,
        IconViewIconPath = Pxie7976_Icons.PartsViewIcon)]
    [WithContextHelpMetadata("PXIe-7976R", "Model")]
    public class Pxie7976RDisplayInfo : ICatalogMetadataAddendum<Pxie7976RCatalogItem>
    {
    }
}
