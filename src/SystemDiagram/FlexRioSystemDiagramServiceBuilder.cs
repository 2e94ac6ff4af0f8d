using NationalInstruments.SystemDiagram.SourceModel;
using NationalInstruments.SourceModel;
using System.ComponentModel.Composition;
using NationalInstruments.MetaDiagram.Design;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using NationalInstruments.FlexRio.SystemDesign.SystemManagement;

namespace NationalInstruments.FlexRio.SystemDesign.SystemDiagram
{
    /// <summary>
    /// MEF shares one instance of this builder per container, and the attribute binds it to the
    /// FlexRIO system model namespace that the model's kinds use.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ProcessServiceBuilder(FlexRioSystemModelNamespaceSchema.XmlNamespaceName)]
    internal class FlexRioSystemDiagramServiceBuilder : IProcessServiceBuilder
    {
        /// <summary>
        /// Adapter modules (FamKind, FlexRioFamModuleKind) get hardware content and firmware
        /// services. The PXI module kind gets content, context help, commands and resource change.
        /// </summary>
        public void Build(IProcessServiceBuilderHelper helper)
        {
            // Register the hardware content service for adapter modules.
            helper.RegisterService<ISystemHardwareContentService, FamKind>(new SystemHardwareModuleResourceContentService());
            // The context help and command registrations below also target FlexRioPxiModuleKind.
            helper.RegisterModuleContentServices<FlexRioPxiModuleKind>();

            // Use the Name for context help TargetId property
            ContextHelpService.RegisterContextHelpService<FlexRioPxiModuleKind>(helper,
                                                                                new ContextHelpProcessService(
                                                                                    (domain, content) => content.Name, "Model"));

            // Register firmware version service
            helper.RegisterService<FirmwareSupportService, FlexRioFamModuleKind>(new FirmwareSupportService(null, false, true, true));

            // Register CommandContentService
            var commandContentService = new FlexRioDeviceCommandContentService();
            helper.RegisterService<CommandContentService, FlexRioPxiModuleKind>(commandContentService);
            // Resource change sync is registered only for the PXI module kind, not for adapter
            // modules.
            SystemApiKindServiceUtilities.RegisterSystemApiResourceChangeService<FlexRioPxiModuleKind>(helper, new FlexRioResourceChangeService());
        }
    }
}
