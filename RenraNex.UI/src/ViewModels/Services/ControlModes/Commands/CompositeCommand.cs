/*
 * Runs a list of commands as one command, in list order, and undoes them in reverse so later steps
 * are reversed first. An empty list succeeds for both Execute and Undo.
 */
using System.Collections.Generic;

namespace RenraNex.UI.ViewModels.Services.ControlModes.Commands
{
    public class CompositeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> : IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>
    {
        public List<IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>> Commands { get; set; }

        public CompositeCommand()
        {
            Commands = new List<IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>>();
        }

        /// <summary>
        /// Stores the given list itself, so the caller's list and later Add calls change the same
        /// collection.
        /// </summary>
        public CompositeCommand(List<IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>> commands)
        {
            Commands = commands;
        }

        public void Add(IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> command)
        {
            Commands.Add(command);
        }

        public bool Execute(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService)
        {
            foreach (var command in Commands)
            {
                // Stops at the first failure. Commands that already ran are not undone, and the
                // caller only sees false.
                if (!command.Execute(controlService))
                {
                    return false;
                }
            }
            return true;
        }

        public bool Undo(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService)
        {
            for (var i = Commands.Count - 1; i >= 0; i--)
            {
                // Same rule in reverse: commands after the failing one were already undone, and
                // those before it stay applied.
                if (!Commands[i].Undo(controlService))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
