namespace NationalInstruments.FlexRio.SystemDesign.SystemModel
{
    /// <summary>
    /// Specifies FPGA families
    /// </summary>
    public enum FpgaFamilyType : uint
    {
        /// Unknown and invalid family member.
        Unknown = 0,
        /// Virtex-5 family member.
        Virtex5 = 1,
        /// Kintex-7 family member.
        Kintex7 = 2,
        /// Kintex UltraSCALE family member.
        KintexUltraScale = 3,
        /// Kintex UltraSCALE+ family member.
        KintexUltraScalePlus = 4,
        /// Virtex UltraSCALE+ family member.
        VirtexUltraScalePlus = 5,
    }
}
