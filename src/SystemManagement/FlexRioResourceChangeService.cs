/*
 * Keeps FlexRio content in step with discovery property bags. It copies the resource name reported
 * by the ni-rio expert and the FPGA family attribute onto the content's symbols, and it declines
 * every deployment change mode.
 */
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.FlexRio.SystemDesign.SystemManagement
{
    public class FlexRioResourceChangeService : SystemApiResourceChangeService
    {
        internal const string RioExpertName = "ni-rio";

        protected override void UpdateContentFromBag(ISystemApiBackEnd backEnd, ISystemModelContent content, IReadOnlyPropertyBag bag, IDiscoveryModificationContext context)
        {
            var resourceName = bag.GetItemNameForHighestWeightedExpert(new[] { RioExpertName });
            // When no ni-rio expert reports a name, the existing ResourceName value is left
            // unchanged.
            if (resourceName != null)
            {
                context.SetValue(content, FlexRioSymbols.ResourceName, resourceName);
            }

            // The bag value is unboxed as a uint before it is cast to FpgaFamilyType.
            context.UpdateSymbolFromBag(bag, FlexRioAttributeTag.FpgaFamily, FlexRioSymbols.FpgaFamily, content, x => (FpgaFamilyType)(uint)x.Value);
        }

        protected override bool SupportsChangeModeForDeployment(ResourceChangeMode mode)
        {
            return false;
        }

        protected override void ApplyChangeToBag(ISystemApiBackEnd backEnd, ResourceChangeDescriptor changeDescriptor, PropertyBag bag, IResourceChangeContext context)
        {
            
        }
    }
}
