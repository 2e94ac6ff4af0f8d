using NationalInstruments.FlexRio.SystemDesign.FlexRio.Model.Properties;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.FlexRio.SystemDesign.SystemDiagram
{
    // Parts View Icon and Palette Icon for PXIe-7971R
    internal static class Pxie7971_Icons
    {
        // Icon for the 7971R parts view
        public const string PartsViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/PartsView_FPGA24x24.xml";

        // Icon for the 7971R palette view
        public const string PaletteViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA40x40.xml";

        // Icon for the 7971R's small palette view
        public const string SmallPaletteViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA16x16.xml";
    }

    /// <summary>
    /// Provides display information for the PXIe-7971R instrument.
    /// </summary>
    [AddMetadataToCatalog(typeof(Pxie7971RDisplayInfo))]
    [WithPaletteDisplayInfoMetadata(
        typeof(Pxie7971RDisplayInfo),
        "Pxie7971DisplayName",
        ShortNameResourceKey = "Pxie7971ShortName",
        PaletteIconPath = Pxie7971_Icons.PaletteViewIcon,
        SmallIconPath = Pxie7971_Icons.SmallPaletteViewIcon,
        Weight = 0.3,
        ParentCategory = typeof(PxiFlexRIOCustomInstrumentsAndProcessingPaletteCategory))]
    [WithDiagramIconsMetadata(
        SearchIconPath = Pxie7971_Icons.PartsViewIcon,
        PartsViewIconPath = Pxie7971_Icons.PartsViewIcon,
        IconViewIconPath = Pxie7971_Icons.PartsViewIcon)]
    [WithContextHelpMetadata("PXIe-7971R", "Model")]
    public class Pxie7971RDisplayInfo : ICatalogMetadataAddendum<Pxie7971RCatalogItem>
    {
    }
}
