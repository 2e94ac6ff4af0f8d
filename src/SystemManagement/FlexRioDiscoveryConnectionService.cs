/*
 * Moves discovered content under the FAM accessory slot of its FlexRio PXI module. The module is
 * found through the back end's link parent resource and the content associated with it. Nothing
 * happens when that content is not a FlexRio PXI module process, or when neither it nor its
 * descendants include a FamAccessorySlotKind process. Content already under the first such slot is
 * left in place.
 */
using System.Linq;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;

namespace NationalInstruments.FlexRio.SystemDesign.SystemManagement
{
    internal class FlexRioDiscoveryConnectionService : IDiscoveryConnectionProcessService<ISystemApiBackEnd>
    {
        public void ConnectContent(ISystemModelContent content, ISystemApiBackEnd backEnd, IDiscoveryConnectionContext context)
        {
            IDiscoveryResource resource = context.GetAssociatedResourceForContent(content);
            IDiscoveryResource parentResource = backEnd.GetLinkParentForResource(resource);
            if (!(context.GetAssociatedContentForResource(parentResource) is IProcess parent) || !parent.IsKind<FlexRioPxiModuleKind>())
            {
                return;
            }

            var accessorySlots = parent.SelfAndDescendantProcesses.OfKind<FamAccessorySlotKind>();
            if(!accessorySlots.Any())
            {
                return;
            }

            var accessorySlot = accessorySlots.FirstOrDefault();
            if (accessorySlot != null && content.Parent != accessorySlot)
            {
                context.ReparentContent(accessorySlot, content);
            }
        }
    }
}
