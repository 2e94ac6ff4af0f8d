/*
 * Describes the ni-flexrio driver package twice, with separate minimum versions: one entry for NI
 * Linux hosts and one for Windows and NI Linux RT. Both entries are passed together to the one
 * required software service used for FlexRio PXI modules and FAMs.
 */
using NationalInstruments.FlexRio.SystemDesign.Resources;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.FlexRio.SystemDesign.SystemManagement
{
    internal static class FlexRioPackageData
    {
        public static readonly HardwareDriverPackageInfo LinuxHostPackageInfo =
            HardwareDriverPackageInfo.CreateBuilder("ni-flexrio", LocalizedStrings.FlexRioPackageDisplayName)
                .WithMinimumRequiredVersion("18.1.0")
                .WithSupportedPlatforms(PlatformSupportType.NationalInstrumentsLinux)
                .Build();

        public static readonly HardwareDriverPackageInfo LinuxRTAndWindowsPackageInfo =
            HardwareDriverPackageInfo.CreateBuilder("ni-flexrio", LocalizedStrings.FlexRioPackageDisplayName)
                .WithMinimumRequiredVersion("17.5.0")
                .WithSupportedPlatforms(PlatformSupportType.Windows | PlatformSupportType.NationalInstrumentsLinuxRT)
                .Build();
    }
}
