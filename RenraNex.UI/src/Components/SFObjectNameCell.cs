/*
 * Grid cell that shows, inside a plain Panel, the Name of the RenraNexObject held in a given
 * column of a TreeGridItem row. Rows whose value in that column is not a RenraNexObject get a
 * panel with no content.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Assemblies;
using RenraNex.Commands;
using RenraNex.Logging;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Structures;
using RenraNex.UI.ViewModels;

namespace RenraNex.UI.Components
{
    public class SFObjectNameCell : CustomCell
    {
        private int columnNumber { get; set; }
        private Label label { get; set; }
        private RenraNexObject renraNexObject { get; set; }
        private IPlatformViewModel viewModel { get; set; }

        public SFObjectNameCell(IPlatformViewModel vm, int column)
        {
            viewModel = vm;
            columnNumber = column;
        }

        protected override Control OnCreateCell(CellEventArgs args)
        {
            // The panel starts empty; all content is set in OnConfigureCell.
            return new Panel();
        }

        protected override void OnConfigureCell(CellEventArgs args,
            Control control)
        {
            if (control is Panel sfNamePanel
                && args.Item is TreeGridItem treeGridItem)
            {
                var value = treeGridItem.GetValue(columnNumber) as RenraNexObject;
                if (value != null)
                {
                    // The label is rebuilt only when the row holds a RenraNexObject.
                    renraNexObject = value;
                    // A new Label is built for every configured row, so each panel gets its own
                    // control even though the field is shared across rows.
                    label = new Label
                    {
                        Text = renraNexObject.Name
                    };
                }
                // A row without an object shows an empty cell.
                sfNamePanel.Content = value != null ? label : null;

            }
            base.OnConfigureCell(args, control);
        }
    }
}
