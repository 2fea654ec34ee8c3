/*
 * A command that swaps a structure's bindings in a named mode for a given set, and can swap them
 * back. Execute takes a snapshot of the current bindings, removes them and adds Bindings. Undo
 * removes Bindings and then restores the snapshot, reversing the steps so the new set is gone
 * before the old one returns.
 */
using RenraNex.Logging;
using System;
using System.Collections.Generic;

namespace RenraNex.UI.ViewModels.Services.ControlModes.Commands
{
    public class ReplaceStructureBindings<TPlatformContext, TPlatformObject, TControlIdentifier> : IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>
    {
        public Guid StructureId { get; set; }
        public string MondeName { get; set; }

        public List<IControlBinding<TControlIdentifier>> Bindings { get; set; }

        List<IControlBinding<TControlIdentifier>> _removedBindings;

        public ReplaceStructureBindings(Guid structureId, string mondeName, List<IControlBinding<TControlIdentifier>> bindings)
        {
            StructureId = structureId;
            MondeName = mondeName;
            Bindings = bindings;
        }

        public bool Execute(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService)
        {
            var mode = controlService.GetMode(MondeName);

            // The snapshot must be taken before the removal, because it is all that Undo can
            // restore.
            _removedBindings = mode.StateStore.GetBindings(StructureId);
            mode.RemoveBindings(_removedBindings);
            mode.AddBindings(Bindings);
            return true;
        }

        public bool Undo(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService)
        {
            var mode = controlService.GetMode(MondeName);
            // Requires Execute to have run first so that _removedBindings is filled.
            mode.RemoveBindings(Bindings);
            mode.AddBindings(_removedBindings);
            return true;
        }
    }
}
