/*
 * Registers a palette category for FlexRIO adapter modules through attributes alone. The export
 * attribute makes the class discoverable, and the display metadata supplies its display name
 * resource key, the parent category it nests under, its icon path and a weight of 0.5.
 */
using NationalInstruments.FlexRio.SystemDesign.FlexRio.Model.Properties;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;
using System.Xml.Linq;

namespace NationalInstruments.FlexRio.SystemDesign.SystemDiagram
{
    /// <summary>
    /// Class for the PXI FlexRIO modules.
    /// </summary>
    [ExportPaletteCategory(typeof(FlexRioAdapterModulesCategory))]
    [WithPaletteDisplayInfoMetadata(
        typeof(FlexRioAdapterModulesCategory),
        "FlexRioAdapterModulesCategory_DisplayName",
        ParentCategory = typeof(PxiFlexRIOCustomInstrumentsAndProcessingPaletteCategory),
        PaletteIconPath = AdapterModulesCategoryPaletteIcon,
        Weight = 0.5)]
    public class FlexRioAdapterModulesCategory : IPaletteCategoryExport
    {
        // Palette Icon for the Adapter Modules category
        private const string AdapterModulesCategoryPaletteIcon = "pack://application:,,,/NationalInstruments.FlexRio.SystemDesign.Plugin;component/SystemDiagram/Images/Palette_FlexRIOAdapterModules40x40.xml";

        /// <summary>
        /// Qualified XML name of the category. Both the local name and the model namespace take
        /// part when names are compared, so changing either one gives a different name.
        /// </summary>
        public static readonly XName Name = XName.Get("Adapter_Modules", FlexRioSystemModelNamespaceSchema.XmlNamespaceName);
    }
}
