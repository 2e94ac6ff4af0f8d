/*
 * Runs discovery on hardware described in text lines and checks the content it creates. It covers
 * which catalog item each resource matches, where an adapter is placed, the resource name and FPGA
 * family set on a module, name validation, the configuration pane, per-kind services, the match
 * comparer and connection. The constructor starts a host and discovers Hardware once. Every test
 * therefore sees the same three processes: PXI1Slot2, its adapter PXI1Slot2;FAM, and PXI1Slot3.
 * The two private classes at the end are a minimal back end and a connection context that counts
 * reparenting calls.
 */
using System.IO;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.FlexRio.SystemDesign.SystemDiagram;
using NationalInstruments.FlexRio.SystemDesign.SystemManagement;
using NationalInstruments.FlexRio.SystemDesign.SystemModel;
using NationalInstruments.MetaDiagram.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemApi;
using NationalInstruments.SystemApi.SystemManagement;
using NationalInstruments.SystemDiagram.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;
using Xunit;

namespace NationalInstruments.FlexRio.SystemDesign.Tests
{
    public class DiscoveryTests
    {
        /// <summary>
        /// Fields are separated by " | ": name, parent ("-" for none), driver tag, identifier
        /// triple, then two more fields. PXI1Slot2 lists several resource entries, and the tests
        /// expect RIO0 to become its resource name. PXI1Slot3 has no entries, so it gets no
        /// resource name.
        /// </summary>
        private const string Hardware =
            "PXI1Slot2 | - | niflexrio | 1:4243:30391 | ni-rio=RIO0@10, ni-other=OLD0@20, ni-rio=RIO9@5 | 419434496=2\n"
            + "PXI1Slot2;FAM | PXI1Slot2 | niflexrio | 13:4243:30140 | |\n"
            + "PXI1Slot3 | - | niflexrio | 1:4243:31279 | |\n";

        private readonly StringWriter _log = new StringWriter();
        private readonly Host _host;

        public DiscoveryTests()
        {
            _host = TestFiles.StartHost(_log);
            TestFiles.Discover(_host, Hardware);
        }

        /// <summary>
        /// Single throws if no discovered process, or more than one, has this name.
        /// </summary>
        private Process Content(string name) => _host.Discovered.Single(content => content.Name == name);

        [Fact]
        public void DiscoveryCreatesMatchingContentAndPutsTheAdapterIntoItsModulesSlot()
        {
            var module = Content("PXI1Slot2");
            var adapter = Content("PXI1Slot2;FAM");

            // The module sits directly under the system content, but the adapter's parent is the
            // module's slot, not the module.
            Assert.Same(_host.SystemContent, module.Parent);
            Assert.Equal(FlexRioCatalogConstants.Fpga7975R, module.CatalogItem.Name);
            Assert.Equal("NI PXIe-7975R", module.GetValue(Symbols.ModelName));
            var slot = Assert.Single(module.Subprocesses);
            Assert.Same(slot, adapter.Parent);
            Assert.Equal(FlexRioCatalogConstants.Fam5782Kintex7XName, adapter.CatalogItem.Name);
            // PXI1Slot3's identifier matches the digital module item, not the FAM module.
            Assert.Equal(FlexRioCatalogConstants.Fpga656932, Content("PXI1Slot3").CatalogItem.Name);
        }

        [Fact]
        public void ResourceChangeSetsResourceNameAndFpgaFamilyAndAppliesNoChange()
        {
            var module = Content("PXI1Slot2");
            var service = _host.GetService<SystemApiResourceChangeService>(module);

            Assert.Equal("RIO0", module.GetValue(FlexRioSymbols.ResourceName));
            Assert.Equal(FpgaFamilyType.Kintex7, module.GetValue(FlexRioSymbols.FpgaFamily));
            // PXI1Slot3 has no resource entries, so no resource name is set; the adapter kind has
            // no resource change service at all.
            Assert.False(Content("PXI1Slot3").IsValueSet(FlexRioSymbols.ResourceName));
            Assert.Null(_host.GetService<SystemApiResourceChangeService>(Content("PXI1Slot2;FAM")));
            // ApplyChange returns false in both modes, even with null arguments, which is what the
            // test name calls applying no change.
            foreach (var mode in new[] { ResourceChangeMode.Immediate, ResourceChangeMode.Deferred })
            {
                Assert.False(service.ApplyChange(null, new ResourceChangeDescriptor(null, mode), null, null));
            }
        }

        [Fact]
        public void AdapterNamesAndAliasesAreValidatedAndModuleNamesAreNot()
        {
            // Built directly instead of through discovery, so it has no AliasName for validation
            // to find.
            var adapterWithoutAlias = new Process(new FamKind(), "Adapter", null, _host.Catalog);

            // The discovered adapter name contains ';', which adapter validation rejects. The
            // module kind accepts "Slot;2" because only adapter processes are checked.
            Assert.Equal(new[] { "\"PXI1Slot2;FAM\" may not contain any of these characters: , : ;" }, _host.Validate(Content("PXI1Slot2;FAM")));
            Assert.Equal(new[] { "\"Adapter\" has no AliasName" }, _host.Validate(adapterWithoutAlias));
            Assert.Empty(_host.Validate(new Process(new FlexRioFamModuleKind(), "Slot;2", null, _host.Catalog)));
        }

        [Fact]
        public void ConfigurationPaneShowsTheResourceNameOnlyOnceItIsSet()
        {
            // The RIO Device line appears only when a resource name is set. PXI1Slot3 leaves it
            // out and shows its family as UNKNOWN, and the adapter gets no pane lines.
            Assert.Equal(
                new[] { "Configuration pane:", "  Status: PXI1Slot2 (FlexRioModule)", "  Device Details:", "    RIO Device: RIO0", "    FPGA LabVIEW Family: Kintex 7" },
                _host.GetConfigurationPane(Content("PXI1Slot2")));
            Assert.Equal(
                new[] { "Configuration pane:", "  Status: PXI1Slot3 (FlexRioModule)", "  Device Details:", "    FPGA LabVIEW Family: UNKNOWN" },
                _host.GetConfigurationPane(Content("PXI1Slot3")));
            Assert.Empty(_host.GetConfigurationPane(Content("PXI1Slot2;FAM")));
        }

        [Fact]
        public void ServicesAreRegisteredForTheirKinds()
        {
            var module = Content("PXI1Slot2");
            var adapter = Content("PXI1Slot2;FAM");
            var digital = Content("PXI1Slot3");

            // An adapter needs two ni-flexrio packages with different minimum versions for
            // different platform sets.
            var packages = _host.GetService<RequiredSoftwareService>(adapter).GetRequiredSoftware(adapter).ToList();
            // One service instance serves both the digital module and the adapter.
            Assert.Same(_host.GetService<RequiredSoftwareService>(digital), _host.GetService<RequiredSoftwareService>(adapter));
            Assert.Equal(new[] { "18.1.0", "17.5.0" }, packages.Select(p => p.MinimumRequiredVersion));
            Assert.All(packages, p => Assert.Equal("ni-flexrio", p.Name));
            Assert.Equal(PlatformSupportType.NationalInstrumentsLinux, packages[0].SupportedPlatforms);
            Assert.Equal(PlatformSupportType.Windows | PlatformSupportType.NationalInstrumentsLinuxRT, packages[1].SupportedPlatforms);

            var contextHelp = _host.GetService<ContextHelpProcessService>(digital);
            Assert.Equal("PXI1Slot3", contextHelp.GetTargetId(digital));
            Assert.Equal("Model", contextHelp.TargetType);
            // Firmware support and the match comparer are registered for the FAM module kind but
            // not for the digital module.
            Assert.NotNull(_host.GetService<FirmwareSupportService>(module));
            Assert.Null(_host.GetService<FirmwareSupportService>(digital));
            Assert.IsType<SystemHardwareModuleResourceContentService>(_host.GetService<ISystemHardwareContentService>(adapter));
            Assert.IsType<FlexRioModuleMatchComparer>(_host.GetService<IHardwareMatchComparer>(module));
            Assert.Null(_host.GetService<IHardwareMatchComparer>(digital));
        }

        [Fact]
        public void MatchComparerComparesTheSlotsOfTheFirstTarget()
        {
            // Builds a module with two targets, but adds slots only to the first. The extra
            // FamAccessorySlotKind child has a name that depends on the slot count, so a comparer
            // that counted it would fail the third assertion.
            Process Module(params string[] slotNames)
            {
                var module = new Process(new FlexRioFamModuleKind(), "Module", null, _host.Catalog);
                var target = new Process(new TargetKind(), "Target", null, _host.Catalog);
                module.Add(target);
                module.Add(new Process(new TargetKind(), "Second target", null, _host.Catalog));
                foreach (var name in slotNames)
                {
                    target.Add(new Process(new SlotKind(), name, null, _host.Catalog));
                }
                target.Add(new Process(new FamAccessorySlotKind(), "Not a slot " + slotNames.Length, null, _host.Catalog));
                return module;
            }
            var comparer = new FlexRioModuleMatchComparer();

            // Equal slot names match, and a different slot count does not.
            Assert.True(comparer.Matches(Module("Slot1", "Slot2"), Module("Slot1", "Slot2")));
            Assert.False(comparer.Matches(Module("Slot1", "Slot2"), Module("Slot1")));
            // A module with no target matches one whose first target has no SlotKind children, so
            // a missing target counts the same as an empty slot list.
            Assert.True(comparer.Matches(new Process(new FlexRioFamModuleKind(), "No target", null, _host.Catalog), Module()));
        }

        [Fact]
        public void UnmatchedHardwareCreatesNothingAndItsChildrenAreSkipped()
        {
            // PXI1Slot4's identifier matches no item. Its adapter is skipped even though its
            // identifier matches the 5782 item, because its parent was not created. Dev1 uses a
            // tag that has no discovery service.
            TestFiles.Discover(_host, "PXI1Slot4 | - | niflexrio | 1:4243:1 | |\nPXI1Slot4-FAM | PXI1Slot4 | niflexrio | 13:4243:30140 | |\nDev1 | - | nidaq | 1:1:1 | |\n");

            // The second pass adds nothing, so only the three processes from the constructor
            // remain.
            Assert.Equal(new[] { "PXI1Slot2", "PXI1Slot2;FAM", "PXI1Slot3" }, _host.Discovered.Select(content => content.Name));
            Assert.Equal(3, _host.SystemContent.SelfAndDescendantProcesses.Count(p => p.IsKind<FlexRioPxiModuleKind>() || p.IsKind<FamKind>()));
            Assert.Contains("PXI1Slot4: no content was created", _log.ToString());
            Assert.Contains("PXI1Slot4-FAM: no content was created", _log.ToString());
            Assert.Contains("Dev1: no discovery service for the tag \"nidaq\"", _log.ToString());
        }

        [Fact]
        public void ConnectionLeavesAnAdapterThatIsAlreadyInItsSlot()
        {
            var adapter = Content("PXI1Slot2;FAM");
            var context = new RecordingConnectionContext(Content("PXI1Slot2"));

            // The adapter is already in PXI1Slot2's slot, and the context maps every resource back
            // to that module, so connecting it must not move it.
            new FlexRioDiscoveryConnectionService().ConnectContent(adapter, new FixedParentBackEnd(), context);

            Assert.Equal(0, context.Reparented);
        }

        /// <summary>
        /// Always reports the system resource as the link parent and gives no property bag.
        /// </summary>
        private sealed class FixedParentBackEnd : ISystemApiBackEnd
        {
            public IDiscoveryResource GetLinkParentForResource(IDiscoveryResource resource) => HardwareFileBackEnd.SystemResource;

            public IReadOnlyPropertyBag GetBagForResource(IDiscoveryResource resource) => null;
        }

        /// <summary>
        /// Counts ReparentContent calls instead of moving content, and returns the given module for
        /// any resource.
        /// </summary>
        private sealed class RecordingConnectionContext : IDiscoveryConnectionContext
        {
            private readonly ISystemModelContent _parent;

            public RecordingConnectionContext(ISystemModelContent parent) => _parent = parent;

            public int Reparented { get; private set; }

            public IDiscoveryResource GetAssociatedResourceForContent(ISystemModelContent content) => HardwareFileBackEnd.SystemResource;

            public ISystemModelContent GetAssociatedContentForResource(IDiscoveryResource resource) => _parent;

            public void ReparentContent(ISystemModelContent newParent, ISystemModelContent content) => Reparented++;
        }
    }
}
