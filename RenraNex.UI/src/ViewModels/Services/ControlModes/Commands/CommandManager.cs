/*
 * Keeps undo and redo history for control-mode commands run against one control service.
 * _commandStack holds executed commands with the newest on top, and _undoStack holds undone
 * commands waiting for redo. A successful Execute clears the redo history. Commands whose Execute
 * returns false are never recorded.
 */
using System.Collections.Generic;

namespace RenraNex.UI.ViewModels.Services.ControlModes.Commands
{
    public class CommandManager<TPlatformContext, TPlatformObject, TControlIdentifier>
    {
        Stack<IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>> _commandStack = new Stack<IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>>();
        Stack<IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>> _undoStack = new Stack<IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>>();

        IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> _controlService;

        public CommandManager(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService)
        {
            _controlService = controlService;
        }
        public bool Execute(IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> command)
        {
            if(command.Execute(_controlService))
            {
                _commandStack.Push(command);
                _undoStack.Clear();
                return true;
            }
            return false;
        }

        public bool Undo()
        {
            if(_commandStack.Count > 0)
            {
                var command = _commandStack.Pop();
                // The command is popped before Undo runs, so if Undo returns false it is dropped
                // from both stacks.
                if(command.Undo(_controlService))
                {
                    _undoStack.Push(command);
                    return true;
                }
            }
            return false;
        }

        public bool Redo()
        {
            if(_undoStack.Count > 0)
            {
                var command = _undoStack.Pop();
                // In the same way, a command whose re-execution returns false leaves the history
                // entirely.
                if(command.Execute(_controlService))
                {
                    _commandStack.Push(command);
                    return true;
                }
            }
            return false;
        }

        public void Clear()
        {
            _commandStack.Clear();
            _undoStack.Clear();
        }
    }
}
