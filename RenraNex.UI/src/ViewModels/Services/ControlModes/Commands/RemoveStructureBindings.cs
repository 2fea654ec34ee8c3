/*
 * A command that removes every binding a named mode holds for one structure and can restore them.
 * Execute looks up the mode, takes a snapshot of the structure's bindings from its state store,
 * then removes them. Undo adds that snapshot back.
 */
using RenraNex.Logging;
using System;
using System.Collections.Generic;

namespace RenraNex.UI.ViewModels.Services.ControlModes.Commands
{
    public class RemoveStructureBindings<TPlatformContext, TPlatformObject, TControlIdentifier> : IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>
    {
        public Guid StructureId { get; set; }
        public string ModeName { get; set; }

        List<IControlBinding<TControlIdentifier>> _removedBindings;

        public RemoveStructureBindings(Guid structureId, string modeName)
        {
            StructureId = structureId;
            ModeName = modeName;
        }

        public bool Execute(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService)
        {
            var mode = controlService.GetMode(ModeName);

            // The snapshot is retaken on each Execute, so a redo after an undo captures the
            // bindings present at that moment.
            _removedBindings = mode.StateStore.GetBindings(StructureId);
            mode.RemoveBindings(_removedBindings);
            return true;
        }

        public bool Undo(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService)
        {
            // Undo before any Execute has nothing to restore, so it reports failure.
            if (_removedBindings == null)
            {
                return false;
            }

            var mode = controlService.GetMode(ModeName);
            mode.AddBindings(_removedBindings);

            return true;
        }
    }
}
