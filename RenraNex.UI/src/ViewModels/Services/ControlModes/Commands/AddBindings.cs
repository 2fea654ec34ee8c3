/*
 * Undoable control-mode command that adds a list of bindings to the mode named by MondeName and
 * removes the same list again on undo. The service looks the mode up by name on every call, so
 * MondeName must name a registered mode, because GetMode returns null otherwise.
 */
using System;
using System.Collections.Generic;

namespace RenraNex.UI.ViewModels.Services.ControlModes.Commands
{
    internal class AddBindings<TPlatformContext, TPlatformObject, TControlIdentifier>
                : IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>
    {

        public Guid StructureId { get; set; }
        public string MondeName { get; set; }
        public List<IControlBinding<TControlIdentifier>> Bindings { get; set; }
                 
        public AddBindings(Guid structureId, string mondeName, List<IControlBinding<TControlIdentifier>> bindings)
        {
            StructureId = structureId;
            MondeName = mondeName;
            Bindings = bindings;
        }

        /// <summary>
        /// Both Execute and Undo report success unconditionally, and StructureId is carried but not
        /// read by either.
        /// </summary>
        public bool Execute(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService)
        {
            controlService.GetMode(MondeName).AddBindings(Bindings);
            return true;
        }

        public bool Undo(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService)
        {
            controlService.GetMode(MondeName).RemoveBindings(Bindings);
            return true;
        }
    }
}
