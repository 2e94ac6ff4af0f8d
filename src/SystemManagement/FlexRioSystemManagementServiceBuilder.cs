/*
 * Registers FlexRio system management services on process kinds in the FlexRio system model
 * namespace. FAM content gets the discovery connection service and FAM module content gets the
 * slot-based match comparer. FlexRio PXI modules and FAMs share one required software service
 * instance that lists both driver package entries.
 */
using System.ComponentModel.Composition;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.SystemModel;

namespace NationalInstruments.FlexRio.SystemDesign.SystemManagement
{
    /// <summary>
    /// NonShared gives each import its own builder instance.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ProcessServiceBuilder(FlexRioSystemModelNamespaceSchema.XmlNamespaceName)]
    internal class FlexRioSystemManagementServiceBuilder : IProcessServiceBuilder
    {
        public void Build(IProcessServiceBuilderHelper helper)
        {
            helper.RegisterService<IDiscoveryConnectionProcessService<ISystemApiBackEnd>, FamKind>(new FlexRioDiscoveryConnectionService());
            helper.RegisterService<IHardwareMatchComparer, FlexRioFamModuleKind>(new FlexRioModuleMatchComparer());
            var singleSoftwareService = new SimpleRequiredSoftwareService(new [] { FlexRioPackageData.LinuxHostPackageInfo, FlexRioPackageData.LinuxRTAndWindowsPackageInfo });
            helper.RegisterService<RequiredSoftwareService, FlexRioPxiModuleKind>(singleSoftwareService);
            helper.RegisterService<RequiredSoftwareService, FamKind>(singleSoftwareService);
        }
    }
}
