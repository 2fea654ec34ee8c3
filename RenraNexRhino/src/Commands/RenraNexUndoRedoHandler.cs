/*
 * Bridges Rhino's undo stack to the CommandManager. Each undo or redo replays the tagged command
 * there and registers itself again under the opposite name, keeping the two stacks in step.
 */
using Rhino.Commands;
using RenraNex.Commands;

namespace RenraNexRhino.Commands
{
    /// <summary>
    /// Custom undo event handler.
    /// </summary>
    public static class RenraNexUndoRedoHandler
    {
        public static void OnCustomUndo(object sender, CustomUndoEventArgs e)
        {
            string name = (e.Tag as ICommand).GetType().Name;
            if (e.CreatedByRedo)
            {
                CommandManager.Instance.Redo();
                e.Document.AddCustomUndoEvent("UNDO_" + name, OnCustomUndo, e.Tag);
            }
            else
            {
                CommandManager.Instance.Undo();
                e.Document.AddCustomUndoEvent("REDO_" + name, OnCustomUndo, e.Tag);
            }
        }
    }

}
