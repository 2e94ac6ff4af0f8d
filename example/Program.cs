// Does the host's part: loads the plug-in through the stand-in host (stubs/) with the .fam files of
// a folder, prints its schema, catalog and palette, and, given a hardware file, what discovery makes
// of that hardware.
using System;
using System.Linq;
using System.Reflection;
using NationalInstruments.Composition;
using NationalInstruments.DynamicProperties;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.Design;
using NationalInstruments.MetaDiagram.SourceModel;
using NationalInstruments.Pxi.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemDiagram.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;

// Loads the plug-in assembly by name, builds a Host from it and the folder, and prints what the
// host collected: the schemas, kinds and symbols, then each catalog item with its metadata, then
// the palette tree. With a second argument it runs discovery on the hardware file's resources and
// prints the resulting system tree, followed by each discovered content's validation messages,
// required software, context help, services and configuration pane. It returns exit code 2 for a
// wrong argument count, 1 for I/O, format or access errors, and 0 otherwise.
if (args.Length is < 1 or > 2)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- <folder of .fam files> [<hardware file>]");
    return 2;
}
try
{
    // A missing plug-in assembly throws FileNotFoundException, which derives from IOException, so
    // it ends in the catch below with exit code 1.
    var plugin = Assembly.Load("NationalInstruments.FlexRio.SystemDesign.Plugin");
    // The constructor does all composition and reads every file of the folder in ordinal order. A
    // file that fails is written to Console.Out instead of thrown, so the catalog can lack its
    // items. A missing folder throws DirectoryNotFoundException, an IOException.
    var host = new Host(plugin, args[0], Console.Out);
    foreach (var schema in host.Schemas)
    {
        Console.WriteLine($"Schema {schema.NamespaceName}: version {schema.Version.ToPhaseString()}, oldest compatible {schema.OldestCompatibleVersion.ToPhaseString()}, feature set \"{schema.FeatureSetName}\"");
    }
    // Each kind prints as its CLR type name followed by the local part of the XML name that
    // ProcessKind.NameOf gives for it.
    Console.WriteLine("Kinds: " + string.Join(", ", host.Kinds.Select(kind => $"{kind.Name} {ProcessKind.NameOf(kind).LocalName}")));
    Console.WriteLine("Symbols: " + string.Join(", ", host.Symbols.Select(symbol => symbol.Name.LocalName)));

    Console.WriteLine();
    Console.WriteLine("Catalog:");
    foreach (var item in host.Catalog.Items)
    {
        // The first root process stands for the item; its values and subprocesses are what the
        // next lines print.
        var process = (Process)item.RootProcesses().First();
        Console.WriteLine($"  {item.Name.LocalName}: kind {ProcessKind.NameOf(process.Kind.GetType()).LocalName}, alias \"{process.GetValue(Symbols.AliasName)}\", default alias \"{process.GetValue(Symbols.DefaultAliasName)}\", model \"{process.GetValue(Symbols.ModelName)}\"");
        // A missing hardware identifier prints as empty and a missing module as "-";
        // DefaultIfEmpty prints "-" for an item without subprocesses.
        Console.WriteLine($"    hardware {HardwareIdentifierMetadata.GetFrom(item.Metadata)?.HardwareIdentifier}, module {item.Metadata.Get<WithModuleMetadataAttribute>()?.ModuleType.Name ?? "-"}, subprocesses: {string.Join(", ", process.Subprocesses.Select(p => p.Name).DefaultIfEmpty("-"))}"
            + (process.IsValueSet(DiscoverySymbols.SupportedSelfTestModes) ? $", self-test modes {process.GetValue(DiscoverySymbols.SupportedSelfTestModes)}" : string.Empty));
        var fam = FamMetadata.GetFrom(item.Metadata);
        // Only items that carry FamMetadata get this line.
        if (fam != null)
        {
            Console.WriteLine($"    fam {System.IO.Path.GetFileName(fam.FamFile)}: sockets {string.Join(", ", fam.FamClipSockets)}, module id {fam.FamModuleId}, sync clock {fam.IoModSyncClock} (source {fam.IoModSyncClockSource}), "
                + $"VCCO level {fam.VccoLevel}, VCCO stage {fam.VccoStage}, 3.3 V stage {fam.Stage33}, 12 V stage {fam.Stage12}, stage delays {fam.Stage0Delay}, {fam.Stage1Delay}, {fam.Stage2Delay}");
        }
    }

    Console.WriteLine();
    Console.WriteLine("Palette:");
    // This prints recursively. A category (Item null) prints only its name, while an item adds its
    // short name, weight and help target. A name falls back to its resource key when it resolves
    // to null.
    void PrintEntry(PaletteEntry entry, string indent)
    {
        var help = entry.Item?.Metadata.Get<WithContextHelpMetadataAttribute>();
        var icons = entry.Item?.Metadata.Get<WithDiagramIconsMetadataAttribute>();
        Console.WriteLine($"{indent}{entry.Info.DisplayName ?? entry.Info.DisplayNameResourceKey}" + (entry.Item == null ? string.Empty
            : $" [{entry.Info.ShortName ?? entry.Info.ShortNameResourceKey}] weight {entry.Info.Weight}, help {help?.TargetId} ({help?.TargetType})"));
        if (entry.Item != null)
        {
            // Only the last segment of each icon path is printed, so "a/b/c.png" prints as
            // "c.png".
            Console.WriteLine($"{indent}  icons: palette {entry.Info.PaletteIconPath?.Split('/').Last()}, small {entry.Info.SmallIconPath?.Split('/').Last()}, parts view {icons?.PartsViewIconPath?.Split('/').Last()}");
        }
        // GetPalette has already sorted the children by weight, and each level adds two spaces of
        // indent.
        entry.Children.ForEach(child => PrintEntry(child, indent + "  "));
    }
    // GetPalette returns only entries without parent categories. An entry with several parents is
    // printed under each of them.
    foreach (var entry in host.GetPalette())
    {
        PrintEntry(entry, "  ");
    }

    if (args.Length == 2)
    {
        Console.WriteLine();
        Console.WriteLine("Discovery:");
        var backEnd = HardwareFileBackEnd.Load(args[1]);
        // Created contents go under host.SystemContent. A resource with no service for its tag, or
        // one whose creation throws, is logged and skipped.
        host.Discover(backEnd, backEnd.Resources);
        Console.WriteLine();
        Console.WriteLine("System:");
        void PrintContent(Process content, string indent)
        {
            // The resource name and FPGA family are added only when the content has them set.
            Console.WriteLine($"{indent}{content.Name}: {content.CatalogItem?.Name.LocalName ?? "-"}, kind {content.Kind.GetType().Name}, alias \"{content.GetValue(Symbols.AliasName)}\", parent {content.Parent?.Name ?? "-"}"
                + (content.IsValueSet(FlexRioSymbols.ResourceName) ? $", resource name {content.GetValue(FlexRioSymbols.ResourceName)}" : string.Empty)
                + (content.IsValueSet(FlexRioSymbols.FpgaFamily) ? $", FPGA family {content.GetValue(FlexRioSymbols.FpgaFamily)}" : string.Empty));
            // The foreach casts each subprocess to Process.
            foreach (Process child in content.Subprocesses)
            {
                PrintContent(child, indent + "  ");
            }
        }
        PrintContent(host.SystemContent, "  ");
        foreach (var content in host.Discovered)
        {
            Console.WriteLine();
            Console.WriteLine($"{content.Name}:");
            // The name service's message comes first, then the validation service's messages; null
            // messages are dropped.
            foreach (var message in host.Validate(content))
            {
                Console.WriteLine($"  invalid: {message}");
            }
            // When the kind has no RequiredSoftwareService, the null falls back to an empty
            // sequence and nothing is printed.
            foreach (var package in host.GetService<RequiredSoftwareService>(content)?.GetRequiredSoftware(content) ?? Enumerable.Empty<HardwareDriverPackageInfo>())
            {
                Console.WriteLine($"  requires {package.Name} ({package.DisplayName.Trim()}) {package.MinimumRequiredVersion} or later on {package.SupportedPlatforms}");
            }
            var contextHelp = host.GetService<ContextHelpProcessService>(content);
            if (contextHelp != null)
            {
                Console.WriteLine($"  context help: {contextHelp.GetTargetId(content)} ({contextHelp.TargetType})");
            }
            // GetService matches the content's kind or any base kind, and the last registration
            // wins. Services that are not registered are left out, and "-" is printed when none
            // are.
            Console.WriteLine("  services: " + string.Join(", ", new object[]
            {
                host.GetService<FirmwareSupportService>(content),
                host.GetService<ISystemHardwareContentService>(content),
                host.GetService<IHardwareMatchComparer>(content),
            }.Where(service => service != null).Select(service => service.GetType().Name).DefaultIfEmpty("-")));
            foreach (var line in host.GetConfigurationPane(content))
            {
                // ConfigurationPaneContext already indents each line by its group depth; this adds
                // two more spaces under the content's name.
                Console.WriteLine("  " + line);
            }
        }
    }
    return 0;
}
catch (Exception e) when (e is System.IO.IOException or FormatException or UnauthorizedAccessException)
{
    // Only these three exception types map to exit code 1; any other exception propagates out of
    // the program.
    Console.Error.WriteLine("error: " + e.Message);
    return 1;
}
