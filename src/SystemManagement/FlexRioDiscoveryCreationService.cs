/*
 * Creates system model content for a discovered resource with the niflexrio tag by matching its
 * hardware identifier against the catalog items its parent process can adopt. Resources whose link
 * parent has no associated process are ignored.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
namespace NationalInstruments.FlexRio.SystemDesign.SystemManagement
{
    [Export(typeof(IDiscoveryCreationService<ISystemApiBackEnd>))]
    [ExportMetadata("SupportedTags", new[] { "niflexrio" })]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal sealed class FlexRioDiscoveryCreationService : IDiscoveryCreationService<ISystemApiBackEnd>
    {
        public IEnumerable<string> SupportedTags => new[] { "niflexrio" };

        public void CreateContentForResource(ISystemApiBackEnd backEnd, IDiscoveryResource resource, IDiscoveryCreationContext context)
        {
            var parentResource = backEnd.GetLinkParentForResource(resource);
            var parent = context.GetAssociatedContentForResource(parentResource) as IProcess;
            if (parent == null)
            {
                return;
            }

            var bag = backEnd.GetBagForResource(resource);
            var hardwareIdentifier = bag.GetHardwareIdentifier();
            // Each candidate is compared using the hardware identifier metadata on its first root
            // process. The first match creates the content under the bag's discovery unique name
            // and ends the loop, so at most one item is created, and none when nothing matches.
            foreach (var catalogItemName in parent.ProcessFactory.AdoptableCatalogItems(parent))
            {
                var catalogItem = parent.FindCatalog().GetItem(catalogItemName);
                var matchingRootProcess = catalogItem.RootProcesses().First();
                var catalogHardwareIdentifierMetadata = HardwareIdentifierMetadata.GetFrom(matchingRootProcess.GetMetadata());

                if(catalogHardwareIdentifierMetadata.HardwareIdentifier == hardwareIdentifier)
                {
                    var uniqueName = bag.GetDiscoveryAddressItemUniqueName();
                    context.CreateContentForResource(resource, catalogItemName, uniqueName);
                    break;
                }
            }
        }
    }
}
