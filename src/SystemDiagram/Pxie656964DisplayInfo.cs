using NationalInstruments.FlexRio.SystemDesign.FlexRio.Model.Properties;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.FlexRio.SystemDesign.SystemDiagram
{
    // Parts View Icon and Palette Icon for PXIe-656964
    internal static class Pxie656964_Icons
    {
        // Icon for the 656964 parts view
        public const string PartsViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/PartsView_FPGA24x24.xml";

        // Icon for the 656964 palette view
        public const string PaletteViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA40x40.xml";

        // Icon for the 656964's small palette view
        public const string SmallPaletteViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA16x16.xml";
    }

    /// <summary>
    /// Provides display information for the PXIe-656964 instrument.
    /// </summary>
    [AddMetadataToCatalog(typeof(Pxie656964DisplayInfo))]
    [WithPaletteDisplayInfoMetadata(
        typeof(Pxie656964DisplayInfo),
        "Pxie656964DisplayName",
        ShortNameResourceKey = "Pxie656964ShortName",
        PaletteIconPath = Pxie656964_Icons.PaletteViewIcon,
        SmallIconPath = Pxie656964_Icons.SmallPaletteViewIcon,
        Weight = 0.35,
        ParentCategory = typeof(PxiFlexRIOCustomInstrumentsAndProcessingPaletteCategory))]
    [WithDiagramIconsMetadata(
        SearchIconPath = Pxie656964_Icons.PartsViewIcon,
        PartsViewIconPath = Pxie656964_Icons.PartsViewIcon,
        IconViewIconPath = Pxie656964_Icons.PartsViewIcon)]
    [WithContextHelpMetadata("PXIe-656964", "Model")]
    public class Pxie656964DisplayInfo : ICatalogMetadataAddendum<Pxie656964CatalogItem>
    {
    }
}
