using System;
using System.IO;
using NationalInstruments.Composition;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.SystemApi.SystemManagement;

namespace NationalInstruments.FlexRio.SystemDesign.Tests
{
    /// <summary>
    /// Writes the .fam and hardware files that a test reads, and starts the stand-in host on them.
    /// </summary>
    internal static class TestFiles
    {
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "flexrio-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string WriteFam(string folder, string fileName, string manufacturer, string model, string moduleId, string moreLines = "[FlexRIO-K7IOModule]\n")
        {
            var path = Path.Combine(folder, fileName);
            File.WriteAllText(path, $"[Common]\nFormatVersion=1\nOldestCompatibleFormatVersion=1\nManufacturer={manufacturer}\nModel={model}\n"
                + $"Description=test\nCompatibleCLIPSockets=FlexRIO-K7IOModule, FlexRIO-IOModule\nIOModuleID={moduleId}\n{moreLines}");
            return path;
        }

        /// <summary>
        /// A host with the 5782 adapter (in the module-ID table) and an adapter from vendor and model.
        /// </summary>
        public static Host StartHost(StringWriter log, Action<string> addFiles = null)
        {
            var folder = NewFolder();
            WriteFam(folder, "NI_5782.fam", "NI", "5782", "0x109375BC", "[FlexRIO-K7IOModule]\nVccoLevel=2.5\n");
            WriteFam(folder, "Acme.fam", "Acme Instruments", "6583 SE and LVDS", "0x1A2B0001");
            addFiles?.Invoke(folder);
            return new Host(typeof(FlexRioSystemModelNamespaceSchema).Assembly, folder, log);
        }

        /// <summary>
        /// Discovers the hardware of the given lines with the host.
        /// </summary>
        public static void Discover(Host host, string hardwareLines)
        {
            var path = Path.Combine(NewFolder(), "hardware.txt");
            File.WriteAllText(path, hardwareLines);
            var backEnd = HardwareFileBackEnd.Load(path);
            host.Discover(backEnd, backEnd.Resources);
        }
    }
}
