/*
 * Finds the slots of a FlexRio module for hardware matching: the SlotKind subprocesses of its
 * first TargetKind subprocess, or an empty sequence when it has no target.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;

namespace NationalInstruments.FlexRio.SystemDesign.SystemManagement
{
    internal class FlexRioModuleMatchComparer : HardwareMatchComparer
    {
        protected override IEnumerable<IProcess> GetChildSlots(ISystemModelContent parent)
        {
            return ((IProcess)parent).Subprocesses.OfKind<TargetKind>().FirstOrDefault()?.Subprocesses.OfKind<SlotKind>() ?? Enumerable.Empty<IProcess>();
        }
    }
}
