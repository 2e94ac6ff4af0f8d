/*
 * Attribute tag for the FPGA family, read as an unsigned integer.
 */
using NationalInstruments.SystemApi;

namespace NationalInstruments.FlexRio.SystemDesign.SystemManagement
{
    internal class FlexRioAttributeTag
    {
        public static readonly AttributeTag FpgaFamily = new AttributeTag(419434496, PropertyType.UnsignedInt);
    }
}
