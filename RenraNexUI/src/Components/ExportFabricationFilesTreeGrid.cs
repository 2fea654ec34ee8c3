/*
 * Builds the export dialog's tree: one root row per structure of the active project and one child
 * row per assembly. Each row carries the object in column 0, a checked flag in column 1 and the
 * object's id in its Tag. Clicking a row toggles its flag. A structure pushes its new value to all
 * its children, while a child that is toggled clears a checked parent, so the export dialog then
 * reads the children one by one. AssemblyCell draws column 0 as the assembly's name.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Structures.Systems;
using RenraNexUI.ViewModels;

namespace RenraNexUI.Components
{
    public class ExportFabricationFilesTreeGrid : TreeGridBasePanel
    {
        public ExportFabricationFilesTreeGrid(BaseViewModel viewModel) : base(viewModel)
        {


            // Rows are filled at construction; the view itself is created later by
            // BuildTreeGridView.
            foreach (var item in viewModel.ActiveProject.Structures)
            {
                AddStructureToTree(item);
            }
        }

        public override void BuildTreeGridView()
        {
            treeGridView = new TreeGridView
            {
                AllowColumnReordering = true,
                DataStore = rootItems
            };

            var assemblyColumn = new GridColumn
            {
                HeaderText = "Assembly",
                DataCell = new AssemblyCell(viewModel, 0)
            };

            var exportColumn = new GridColumn
            {
                HeaderText = "Export",
                DataCell = new CheckBoxCell(1)
            };
            
            treeGridView.Columns.Add(assemblyColumn);
            treeGridView.Columns.Add(exportColumn);

            var content = new TableLayout
            {
                Rows = { new TableRow(new TableCell(treeGridView, false)) }
            };
            
            treeGridView.CellClick += TreeGridView_CellClick;
            Content = content;
        }

        private void TreeGridView_CellClick(object sender, GridCellMouseEventArgs e)
        {
            // Clicks outside any row carry no item and change nothing.
            if (e.Item == null) return;

            var selectedTreeItem = e.Item as TreeGridItem;

            // Rows with children are treated as structures, so a structure with no assemblies is
            // handled by the child branch below.
            bool isStructure = selectedTreeItem.Children.Count > 0;

            var enabled = (selectedTreeItem.Values)[1] as bool?;

            // Toggles the flag of the clicked row, whichever column was clicked.
            selectedTreeItem.SetValue(1, !enabled);

            if (isStructure)
            {
                if (!selectedTreeItem.Expanded)
                {
                    selectedTreeItem.Expanded = true;
                }
                //Set the values of all the children items the same as the parents
                foreach (TreeGridItem childItem in selectedTreeItem.Children)
                {
                    childItem.SetValue(1, !enabled);

                }
            }
            else //Not a structure
            {
                // Example: a checked structure has all its children checked. Clicking one child
                // unchecks it and the parent, and the others stay checked, so they are still
                // exported one by one.
                var parent = (selectedTreeItem.Parent as TreeGridItem);
                var parentsEnabled = parent?.Values[1] as bool?;
                if (parentsEnabled == true)
                {
                    parent.SetValue(1, false);

                }

            }

            // ReloadData redraws the changed values, including the children that were not clicked.
            treeGridView.ReloadData();
        }
        public override void AddStructureToTree(RenraNex.Structures.Structure structure, int index = -1)
        {
            // The Tag holds the id that the export dialog casts back to Guid; every row starts
            // unchecked and collapsed.
            TreeGridItem structureItem = new TreeGridItem { Values = new object[] { structure, false }, Tag = structure.Id };

            structureItem.Expanded = false;

            foreach (var asm in structure.Assemblies)
            {
                TreeGridItem asmItem = new TreeGridItem { Values = new object[] { asm, false }, Tag = asm.Id };
                asmItem.Expanded = false;

                structureItem.Children.Add(asmItem);
            }
            

            // The default of −1 appends; any other index inserts at that position.
            if (index == -1)
            {
                rootItems.Add(structureItem);
            }
            else
            {
                rootItems.Insert(index, structureItem);
            }
        }

    }

    /// <summary>
    /// Cell that shows an assembly's name as a label; other values clear the panel.
    /// </summary>
    public class AssemblyCell : CustomCell
    {
        /// <summary>
        /// Index into the item's values that holds the model; the export grid uses 0.
        /// </summary>
        private int columnNumber { get; set; }
        private Label label { get; set; }
        RenraNex.Assemblies.Assembly renraNexObject { get; set; }

        public AssemblyCell(BaseViewModel vm, int column)
        {
            columnNumber = column;
        }

        protected override Control OnCreateCell(CellEventArgs args)
        {
            return new Panel();
        }

        protected override void OnConfigureCell(CellEventArgs args, Control control)
        {
            if (control is Panel panel && args.Item is TreeGridItem treeGridItem)
            {
                var model = treeGridItem.GetValue(this.columnNumber);
                if (model is RenraNex.Assemblies.Assembly asm)
                {
                    renraNexObject = asm;

                    label = new Label
                    {
                        Text = renraNexObject.Name
                    };

                    panel.Content = label;
                }
                else
                {
                    panel.Content = null;
                }
            }

            base.OnConfigureCell(args, control);
        }

        
    }
}
