/*
 * Presents the active project as a three-column tree of structures, their assemblies and the
 * members each assembly lists, with a context menu whose Edit, Select and Delete commands act on
 * the selected row. Each row stores its object in every value slot and its id in Tag, and the
 * commands read the object back from the first slot of the tree's selected item. Edit hands the
 * object to the view model and switches to tab 2. Select asks the view model to select it in the
 * view. Delete picks a removal command by the object's type and runs it through the command
 * manager.
 */
using Eto.Forms;
using System;
using RenraNex.UI.ViewModels;

namespace RenraNex.UI.Components
{
    public class ProjectPanel : TreeGridBasePanel
    {
        public ProjectPanel(IPlatformViewModel vm) : base(vm)
        {
        }

        /// <summary>
        /// Builds the whole control and then fills it from viewModel.ActiveProject, which must be
        /// set when this runs. Rows are added to rootItems first and shown by a single ReloadData
        /// at the end.
        /// </summary>
        public override void BuildTreeGridView()
        {
            treeGridView = new TreeGridView
            {
                AllowColumnReordering = true,
                DataStore = rootItems,
                GridLines = GridLines.Horizontal
            };

            // Each cell is given the view model and a column position of 0, 1 or 2, matching the
            // three value slots that every row carries.
            GridColumn nameColumn = new()
            {
                HeaderText = "Name",
                DataCell = new SFObjectNameCell(viewModel, 0),
            };
            GridColumn colorColumn = new()
            {
                HeaderText = "Color",
                DataCell = new ColorCell(viewModel, 1),
            };

            GridColumn typeColumn = new()
            {
                HeaderText = "Type",
                DataCell = new SFObjectTypeCell(viewModel, 2),
                Expand = true,
                AutoSize = true
            };

            treeGridView.Columns.Add(nameColumn);
            treeGridView.Columns.Add(colorColumn);
            treeGridView.Columns.Add(typeColumn);


            treeGridView.ContextMenu = new ContextMenu()
            {
                Items =
                {
                    new ButtonMenuItem(){Text = "Edit", Command = new EditCommand(viewModel,this)},
                    new ButtonMenuItem(){Text = "Select", Command = new SelectCommand(viewModel,this)},
                    new ButtonMenuItem(){Text = "Delete", Command = new DeleteCommand(viewModel,this)},
                }
            };




            Content = new TableLayout
            {
                Rows = {
                    new TableRow( new TreeGridControlPanel(viewModel,this)),
                    new TableRow( new Panel{Height = 2 }),
                    new TableRow(new TableCell(treeGridView,false))},
            };
            foreach (var structure in viewModel.ActiveProject.Structures)
            {
                this.AddStructureToTree(structure);
            }
            this.treeGridView.ReloadData();
        }

        /// <summary>
        /// Builds one structure row with its assembly and member children, then appends it to
        /// rootItems or inserts it at index when one is given. BuildTreeGridView reloads the grid
        /// only after it has added every structure.
        /// </summary>
        public override void AddStructureToTree(RenraNex.Structures.Structure structure, int index = -1)
        {
            // The structure fills all three value slots, one per column, so every column's cell is
            // handed the structure itself.
            TreeGridItem structureItem = new(new object[] { structure, structure, structure })
            {
                Tag = structure.Id,
                Expanded = true
            };

            foreach (var assembly in structure.Assemblies)
            {
                TreeGridItem assemblyItem = new(new object[] { assembly, assembly, assembly })
                {
                    Tag = assembly.Id,
                    Expanded = true
                };
                structureItem.Children.Add(assemblyItem);
                foreach (var memberId in assembly.MemberIds)
                {
                    // Members are not nested under assemblies in the model. Each one is looked up
                    // in the structure's member collection by the id the assembly lists.
                    var member = structure.Members.Get(memberId);
                    TreeGridItem memberItem = new(new object[] { member, member, member })
                    {
                        Tag = memberId
                    };
                    assemblyItem.Children.Add(memberItem);
                }
            }

            // The default of -1 appends; a caller can pass an existing position instead, for
            // example 0 to put the structure at the top.
            if (index == -1)
            {
                this.rootItems.Add(structureItem);
            }
            else
            {
                this.rootItems.Insert(index, structureItem);
            }
        }
    }

    public class EditCommand : Command
    {
        public ProjectPanel ProjectPanel { get; set; }
        public IPlatformViewModel ViewModel { get; set; }
        public EditCommand(IPlatformViewModel vm, ProjectPanel projectPanel)
        {
            ViewModel = vm;
            this.ProjectPanel = projectPanel;
            this.Executed += ContextMenuCommand_Executed;
        }

        private void ContextMenuCommand_Executed(object sender, EventArgs e)
        {
            // Acts only when a row is selected and holds values; rows whose first value is not a
            // RenraNexObject are ignored.
            if (this.ProjectPanel.treeGridView.SelectedItem is TreeGridItem item && item.Values.Length != 0)
            {
                if (item.Values[0] is RenraNex.Projects.RenraNexObject sfo)
                {
                    ViewModel.SelectedObject = sfo;
                    // The tab is set only when it differs, so editing from tab 2 does not reassign
                    // it.
                    if (ViewModel.ActiveTab != 2)
                    {
                        ViewModel.ActiveTab = 2;
                    }
                }
            }
        }
    }

    public class DeleteCommand : Command
    {
        public ProjectPanel ProjectPanel { get; set; }
        public IPlatformViewModel ViewModel { get; set; }
        public DeleteCommand(IPlatformViewModel vm, ProjectPanel projectPanel)
        {
            ViewModel = vm;
            this.ProjectPanel = projectPanel;
            this.Executed += ContextMenuCommand_Executed;
        }

        private void ContextMenuCommand_Executed(object sender, EventArgs e)
        {

            if (this.ProjectPanel.treeGridView.SelectedItem is not TreeGridItem item || item.Values.Length == 0)
            {
                return;
            }
            // The exact runtime type of the first value chooses the removal command. Structures
            // and regions are removed by structure id, assemblies by their parent's id plus their
            // own id, and members by their structure id plus member id.
            var type = item.Values[0].GetType();
            RenraNex.Commands.ICommand cmd = null;
            if (type == typeof(RenraNex.Structures.Structure) || type == typeof(RenraNex.Regions.Region))
            {
                var structure = item.Values[0] as RenraNex.Structures.Structure;
                cmd = new RenraNex.Commands.Structures.RemoveStructures(new() { structure.Id });
            }
            else if (type.BaseType == typeof(RenraNex.Assemblies.IAssembly) || type == typeof(RenraNex.Assemblies.Frame))
            {
                var assembly = item.Values[0] as RenraNex.Assemblies.IAssembly;
                cmd = new RenraNex.Commands.Assemblies.RemoveAssemblies(assembly.Parent.Id, new() { assembly.Id });
            }
            else if (type == typeof(RenraNex.Members.Member))
            {
                var member = item.Values[0] as RenraNex.Members.Member;

                cmd = new RenraNex.Commands.Structures.RemoveMembers(member.StructureId, new() { member.Id });
            }

            // Any other type leaves cmd null, so deleting such a row does nothing.
            if (cmd is not null)
            {
                RenraNex.Commands.CommandManager.Instance.Execute(cmd, true);
            }
        }
    }

    public class SelectCommand : Command
    {
        public ProjectPanel ProjectPanel { get; set; }
        public IPlatformViewModel ViewModel { get; set; }

        public SelectCommand(IPlatformViewModel vm, ProjectPanel projectPanel)
        {
            ViewModel = vm;
            this.ProjectPanel = projectPanel;
            this.Executed += ContextMenuCommand_Executed;
        }

        private void ContextMenuCommand_Executed(object sender, EventArgs e)
        {
            if (this.ProjectPanel.treeGridView.SelectedItem is TreeGridItem item && item.Values.Length != 0)
            {
                if (item.Values[0] is RenraNex.Projects.RenraNexObject sfo)
                {
                    // The view model receives a one-element array holding only the selected row's
                    // object.
                    ViewModel.SelectRenraNexObjectsInView(new RenraNex.Projects.RenraNexObject[] { sfo });
                }

            }
        }
    }
}
