using NationalInstruments.FlexRio.SystemDesign.FlexRio.Model.Properties;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.FlexRio.SystemDesign.SystemDiagram
{
    // Parts View Icon and Palette Icon for PXIe-7972R
    internal static class Pxie7972_Icons
    {
        // Icon for the 7972R parts view
        public const string PartsViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/PartsView_FPGA24x24.xml";

        // Icon for the 7972R palette view
        public const string PaletteViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA40x40.xml";

        // Icon for the 7972R's small palette view
        public const string SmallPaletteViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA16x16.xml";
    }

    /// <summary>
    /// Provides display information for the PXIe-7972R instrument.
    /// </summary>
    [AddMetadataToCatalog(typeof(Pxie7972RDisplayInfo))]
    [WithPaletteDisplayInfoMetadata(
        typeof(Pxie7972RDisplayInfo),
        "Pxie7972DisplayName",
        ShortNameResourceKey = "Pxie7972ShortName",
        PaletteIconPath = Pxie7972_Icons.PaletteViewIcon,
        SmallIconPath = Pxie7972_Icons.SmallPaletteViewIcon,
        Weight = 0.31,
        ParentCategory = typeof(PxiFlexRIOCustomInstrumentsAndProcessingPaletteCategory))]
    [WithDiagramIconsMetadata(
        SearchIconPath = Pxie7972_Icons.PartsViewIcon,
        PartsViewIconPath = Pxie7972_Icons.PartsViewIcon,
        IconViewIconPath = Pxie7972_Icons.PartsViewIcon)]
    [WithContextHelpMetadata("PXIe-7972R", "Model")]
    public class Pxie7972RDisplayInfo : ICatalogMetadataAddendum<Pxie7972RCatalogItem>
    {
    }
}
