using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;
using System.Xml.Linq;

namespace NationalInstruments.FlexRio.SystemDesign.FlexRio.Model.Properties
{
    /// <summary>
    /// Top palette category for the PXI FlexRIO modules and their adapter modules.
    /// </summary>
    [ExportPaletteCategory(typeof(PxiFlexRIOCustomInstrumentsAndProcessingPaletteCategory))]
    [WithPaletteDisplayInfoMetadata(
        typeof(PxiFlexRIOCustomInstrumentsAndProcessingPaletteCategory),
        "PxiFlexRIOCustomInstrumentsAndProcessingPaletteCategory_DisplayName")]
    public class PxiFlexRIOCustomInstrumentsAndProcessingPaletteCategory : IPaletteCategoryExport
    {
        /// <summary>
        /// Qualified XML name for the category, in the namespace the system model uses.
        /// </summary>
        public static readonly XName Name = XName.Get("PXI_FlexRIO_Custom_Instruments_and_Processing", FlexRioSystemModelNamespaceSchema.XmlNamespaceName);
    }
}
