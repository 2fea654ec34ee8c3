using Eto.Forms;

using RenraNex.Projects;

using RenraNexUI.ViewModels;

namespace RenraNexUI.Components
{
    public class SelectCommand : Command
    {
        public ProjectPanel ProjectPanel { get; set; } = null;
        public BaseViewModel ViewModel { get; set; } = null;

        public SelectCommand(BaseViewModel vm, ProjectPanel projectPanel)
        {
            ViewModel = vm;
            ProjectPanel = projectPanel;

            Executed += ContextMenuCommand_Executed;

        }

        /// <summary>
        /// Selects the first value of the selected row in the view when it is a RenraNexObject;
        /// any other row content is ignored.
        /// </summary>
        private void ContextMenuCommand_Executed(object sender, System.EventArgs e)
        {
            if (ProjectPanel.treeGridView.SelectedItem is TreeGridItem selectedItem && selectedItem.Values.Length > 0)
            {
                if (selectedItem.Values[0] is RenraNexObject structuralItem)
                {
                    ViewModel.SelectRenraNexObjectsInView(structuralItem);
                }
            }
        }
    }
}
