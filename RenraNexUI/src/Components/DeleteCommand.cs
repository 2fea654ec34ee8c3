/*
 * Turns a context-menu delete on the project tree into a model removal command. When run, the
 * handler reads the first value of the selected tree row and picks a removal command from that
 * value's runtime type. It then hands the command to the shared CommandManager.
 */
using System.Collections.Generic;

using Eto.Forms;

using RenraNex.Assemblies;
using RenraNex.Commands;
using RenraNex.Commands.Assemblies;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Structures;

using RenraNexUI.ViewModels;

namespace RenraNexUI.Components
{
    /// <summary>
    /// Represents a context menu delete command.
    /// </summary>
    public class DeleteCommand : Command
    {
        public ProjectPanel ProjectPanel { get; set; } = null;
        public BaseViewModel ViewModel { get; set; } = null;

        public DeleteCommand(BaseViewModel vm, ProjectPanel projectPanel)
        {
            ViewModel = vm;
            ProjectPanel = projectPanel;

            Executed += ContextMenuCommand_Executed;
        }

        private void ContextMenuCommand_Executed(object sender, System.EventArgs e)
        {
            // Nothing happens when no TreeGridItem is selected or when the row carries no values.
            if (!(ProjectPanel.treeGridView.SelectedItem is TreeGridItem selectedItem)) { return; }
            if (selectedItem.Values.Length == 0) { return; }

            object item = selectedItem.Values[0];
            System.Type type = item.GetType();
            ICommand command = null;

            // Types are compared exactly, so a value of any unlisted type matches no branch,
            // leaves command null and is ignored below.
            if (type == typeof(Structure) || type == typeof(RenraNex.Regions.Region)) // it is a structure
            {
                Structure structure = item as Structure;
                command = new RemoveStructures(new List<System.Guid>() { structure.Id });
            }
            else if (type.BaseType == typeof(Assembly) || type == typeof(Frame)) // it is an assembly or frame
            {
                // Only types deriving directly from Assembly, plus Frame, reach here; the removal
                // also needs the owning structure's Id, taken from Parent.
                Assembly assembly = item as Assembly;
                System.Guid structureId = assembly.Parent.Id;
                command = new RemoveAssemblies(structureId, new List<System.Guid>() { assembly.Id });
            }
            else if (type == typeof(Member)) // it is a member
            {
                Member member = item as Member;
                command = new RemoveMembers(member.StructureId, new List<System.Guid>() { member.Id });
            }

            if (command == null) { return; }

            CommandManager.Instance.Execute(command, true);
        }
    }
}
