using NationalInstruments.FlexRio.SystemDesign.FlexRio.Model.Properties;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;

namespace NationalInstruments.FlexRio.SystemDesign.SystemDiagram
{
    // Parts View Icon and Palette Icon for PXIe-7975R
    internal static class Pxie7975_Icons
    {
        // Icon for the 7975R parts view
        public const string PartsViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/PartsView_FPGA24x24.xml";

        // Icon for the 7975R palette view
        public const string PaletteViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA40x40.xml";

        // Icon for the 7975R's small palette view
        public const string SmallPaletteViewIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FPGA16x16.xml";
    }

    /// <summary>
    /// Provides display information for the PXIe-7975R instrument.
    /// </summary>
    [AddMetadataToCatalog(typeof(Pxie7975RDisplayInfo))]
    [WithPaletteDisplayInfoMetadata(
        typeof(Pxie7975RDisplayInfo),
        "Pxie7975DisplayName",
        ShortNameResourceKey = "Pxie7975ShortName",
        PaletteIconPath = Pxie7975_Icons.PaletteViewIcon,
        SmallIconPath = Pxie7975_Icons.SmallPaletteViewIcon,
        Weight = 0.32,
        ParentCategory = typeof(PxiFlexRIOCustomInstrumentsAndProcessingPaletteCategory))]
    [WithDiagramIconsMetadata(
        SearchIconPath = Pxie7975_Icons.PartsViewIcon,
        PartsViewIconPath = Pxie7975_Icons.PartsViewIcon,
        IconViewIconPath = Pxie7975_Icons.PartsViewIcon)]
    [WithContextHelpMetadata("PXIe-7975R", "Model")]
    public class Pxie7975RDisplayInfo : ICatalogMetadataAddendum<Pxie7975RCatalogItem>
    {
    }
}
