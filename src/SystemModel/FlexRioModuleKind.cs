/*
 * Defines a PXI module kind, exported via ExportKind and identified by its own static KindName.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.Pxi.SystemModel;

namespace NationalInstruments.FlexRio.SystemDesign.SystemModel
{

    [ExportKind(typeof(FlexRioModuleKind))]
    public class FlexRioModuleKind : PxiModuleKind
    {
        public FlexRioModuleKind() : base()
        {

        }

        /// <summary>
        /// Hides the inherited Name, so FlexRioModuleKind.Name yields this kind name instead.
        /// </summary>
        public new static readonly KindName Name = KindName.Get("Process.FlexRioModule", "http://www.vendor.example/SystemDesigner/FlexRio/SystemModel");
    }
}
