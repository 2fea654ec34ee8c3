/*
 * Fills a tree grid with the active project's structures, their assemblies and each assembly's
 * members, nested in that order and expanded. Every row stores its object in all three value
 * slots, which the name, color and type cells read by column index 0, 1 and 2, and keeps the
 * object's Id in Tag. A context menu offers Edit, Select and Delete commands that act on the
 * selected row. EditCommand puts that row's object into the view model and switches to tab 2.
 */
namespace RenraNexUI.Components;

public class ProjectPanel : TreeGridBasePanel
{
    public ProjectPanel(ViewModels.BaseViewModel vm) : base(vm)
    {
    }

    public override void BuildTreeGridView()
    {
        // treeGridView, rootItems and viewModel are inherited; binding DataStore to rootItems lets
        // rows added later appear once ReloadData runs.
        treeGridView = new()
        {
            AllowColumnReordering = true,
            DataStore = rootItems
        };

        GridColumn nameColumn = new()
        {
            HeaderText = "Name",
            DataCell = new SFObjectNameCell(viewModel, 0),
        };

        GridColumn memberColorColumn = new()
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
        treeGridView.Columns.Add(memberColorColumn);
        treeGridView.Columns.Add(typeColumn);

        // Each command gets this panel so it can read treeGridView.SelectedItem when it runs.
        treeGridView.ContextMenu = new()
        {
            Items =
            {
                new ButtonMenuItem
                {
                    Text = "Edit",
                    Command = new EditCommand(viewModel, this)
                },
                new ButtonMenuItem
                {
                    Text = "Select",
                    Command = new SelectCommand(viewModel, this)
                },
                new ButtonMenuItem
                {
                    Text = "Delete",
                    Command = new DeleteCommand(viewModel, this),
                }
            }
        };

        TableLayout tableLayout = new()
        {
            Rows =
            {
                new(new TreeGridControlPanel(viewModel, this)),
                new(new Panel { Height = 2 }),
                new(new TableCell(treeGridView, false))
            }
        };

        Content = tableLayout;

        // Requires viewModel.ActiveProject to be set; all rows are added first and the grid is
        // reloaded once at the end.
        foreach (RenraNex.Structures.Structure structure in viewModel.ActiveProject.Structures)
        {
            AddStructureToTree(structure);
        }
        treeGridView.ReloadData();
    }

    public override void AddStructureToTree(RenraNex.Structures.Structure structure, int index = -1)
    {
        TreeGridItem structureItem = new TreeGridItem(new object[] { structure, structure, structure });
        structureItem.Tag = structure.Id;
        structureItem.Expanded = true;

        foreach (RenraNex.Assemblies.IAssembly assembly in structure.Assemblies)
        {
            TreeGridItem assemblyItem = new TreeGridItem(new object[] { assembly, assembly, assembly });
            assemblyItem.Tag = assembly.Id;
            assemblyItem.Expanded = true;
            structureItem.Children.Add(assemblyItem);

            // Assemblies hold only member ids, so each member is looked up in its structure's
            // Members.
            foreach (Guid memberId in assembly.MemberIds)
            {
                RenraNex.Members.Member member = structure.Members.Get(memberId);
                TreeGridItem memberItem = new TreeGridItem(new object[] { member, member, member });
                memberItem.Tag = memberId;
                assemblyItem.Children.Add(memberItem);
            }
        }

        // AddStructureToTree does not reload the grid itself. Index -1 appends; any other index
        // inserts before the entry already there, so 0 puts the structure first.
        if (index == -1)
        {
            rootItems.Add(structureItem); // Append at the end
        }
        else
        {
            rootItems.Insert(index, structureItem); // Insert at index
        }
    }
}

public class EditCommand : Command
{
    public ProjectPanel ProjectPanel { get; set; }
    public ViewModels.BaseViewModel ViewModel { get; set; }

    public EditCommand(ViewModels.BaseViewModel vm, ProjectPanel projectPanel)
    {
        ViewModel = vm;
        ProjectPanel = projectPanel;
        Executed += ContextMenuCommand_Executed;
    }

    private void ContextMenuCommand_Executed(object sender, EventArgs e)
    {
        // Acts only when the selection is a TreeGridItem with values; slot 0 holds the row's
        // object.
        if (ProjectPanel.treeGridView.SelectedItem is TreeGridItem item && item.Values.Length != 0)
        {
            if (item.Values[0] is RenraNex.Projects.RenraNexObject renraNexObject)
            {
                ViewModel.SelectedObject = renraNexObject;

                // ActiveTab is written only when it differs from 2.
                if (ViewModel.ActiveTab != 2)
                {
                    ViewModel.ActiveTab = 2;
                }
            }
        }
    }
}
