/*
 * Tree of the active project's structures, each with its assemblies as children, showing the
 * object in column 0 and an Export checkbox value in column 1. The constructor adds every
 * structure through AddStructureToTree. Clicks on a row flip its checkbox value and keep parent
 * and child values in step. ExportFabricationFilesDialog reads column 1 of these items to choose
 * what to export.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Assemblies;
using RenraNex.IO.Export;
using RenraNex.Serialization;
using RenraNex.Structures;
using RenraNex.UI.ViewModels;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;

namespace RenraNex.UI.Components
{
    public class ExportFabricationFilesTreeGrid : TreeGridBasePanel
    {
        public ExportFabricationFilesTreeGrid(IPlatformViewModel viewModel) : base(viewModel)
        {
            foreach (var item in viewModel.ActiveProject.Structures)
            {
                AddStructureToTree(item);
            }
        }
        public override void BuildTreeGridView()
        {
            treeGridView = new TreeGridView()
            {
                AllowColumnReordering = true,
                DataStore = rootItems
            };

            GridColumn assemblyColumn = new GridColumn
            {
                HeaderText = "Assembly",
                DataCell = new AssemblyCell(viewModel, 0)
            };
            GridColumn checkboxColumn = new GridColumn
            {
                HeaderText = "Export",
                DataCell = new CheckBoxCell(1)
            };
            treeGridView.Columns.Add(assemblyColumn);
            treeGridView.Columns.Add(checkboxColumn);

            TableLayout tableLayout = new TableLayout
            {
                Rows =
                {
                    new TableRow(new TableCell(treeGridView, false))
                }
            };
            treeGridView.CellClick += TreeGridView_CellClick;
            Content = tableLayout;
        }

        private void TreeGridView_CellClick(object sender, GridCellMouseEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            var item = e.Item as TreeGridItem;
            var hasChildren = item.Children.Count > 0;
            var checkBoxValue = item.Values[1] as bool?;
            // Any cell click in a row flips its value: lifted negation turns false into true and
            // true into false, and leaves null as null.
            item.SetValue(1, !checkBoxValue);
            // Clicking a structure expands it and gives every child the structure's new value, so
            // ticking it ticks all its assemblies.
            if (hasChildren)
            {
                if (!item.Expanded)
                {
                    item.Expanded = true;
                }
                foreach (TreeGridItem child in item.Children)
                {
                    child.SetValue(1, !checkBoxValue);
                }
            }
            else
            {
                // Changing one assembly unticks a ticked parent, since a ticked structure is
                // exported whole. Its siblings keep their values, and the parent is not ticked
                // again when all its children become ticked.
                if (item.Parent is TreeGridItem parent && (parent.Values[1] as bool?).GetValueOrDefault())
                {
                    parent.SetValue(1, false);
                }
            }
            treeGridView.ReloadData();
        }

        public override void AddStructureToTree(Structure structure, int index = -1)
        {
            // Structure and assembly rows both start unticked and collapsed, with their Id in Tag
            // for the export lookup.
            TreeGridItem structureItem = new(new object[] { structure, false })
            {
                Tag = structure.Id
            };
            structureItem.Expanded = false;

            foreach (var assembly in structure.Assemblies)
            {
                TreeGridItem assemblyItem = new(new object[] { assembly, false })
                {
                    Tag = assembly.Id
                };
                assemblyItem.Expanded = false;

                structureItem.Children.Add(assemblyItem);

            }
            // An index of -1 appends the structure; any other index inserts it at that position
            // among the root items.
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
}
