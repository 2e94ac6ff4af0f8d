using NationalInstruments.FlexRio.SystemDesign.FlexRio.Model.Properties;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.FlexRio.SystemDesign.SystemDiagram
{
    // Parts View Icon and Palette Icon for PXIe-656932
    internal static class Pxie656932_Icons
    {
        // Icon for the 656932 parts view
        public const string PartsViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/PartsView_FPGA24x24.xml";

        // Icon for the 656932 palette view
        public const string PaletteViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA40x40.xml";

        // Icon for the 656932's small palette view
        public const string SmallPaletteViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA16x16.xml";
    }

    /// <summary>
    /// Provides display information for the PXIe-656932 instrument.
    /// </summary>
    [AddMetadataToCatalog(typeof(Pxie656932DisplayInfo))]
    [WithPaletteDisplayInfoMetadata(
        typeof(Pxie656932DisplayInfo),
        "Pxie656932DisplayName",
        ShortNameResourceKey = "Pxie656932ShortName",
        PaletteIconPath = Pxie656932_Icons.PaletteViewIcon,
        SmallIconPath = Pxie656932_Icons.SmallPaletteViewIcon,
        Weight = 0.34,
        ParentCategory = typeof(PxiFlexRIOCustomInstrumentsAndProcessingPaletteCategory))]
    [WithDiagramIconsMetadata(
        SearchIconPath = Pxie656932_Icons.PartsViewIcon,
        PartsViewIconPath = Pxie656932_Icons.PartsViewIcon,
        IconViewIconPath = Pxie656932_Icons.PartsViewIcon)]
    [WithContextHelpMetadata("PXIe-656932", "Model")]
    public class Pxie656932DisplayInfo : ICatalogMetadataAddendum<Pxie656932CatalogItem>
    {
    }
}
