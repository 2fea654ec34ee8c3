/*
 * Cells are created empty and filled at configure time, which runs again as the grid reuses cells,
 * so each call replaces the panel's content.
 */
using Eto.Forms;
using RenraNex.Constants;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNexUI.ViewModels;

namespace RenraNexUI.Components
{
    /// <summary>
    /// Tree grid cell that shows the runtime type name of the RenraNexObject held in the given
    /// column.
    /// </summary>
    public class SFObjectTypeCell : CustomCell
    {
        public BaseViewModel ViewModel { get; set; }
        private readonly int ColumnNumber;
        /// <summary>
        /// Holds only the object from the most recent configure call, shared by every row this cell
        /// renders.
        /// </summary>
        private RenraNexObject RenraNexObject;

        public SFObjectTypeCell(BaseViewModel vm, int column)
        {
            ViewModel = vm;
            ColumnNumber = column;
        }

        protected override Control OnCreateCell(CellEventArgs args)
        {
            return new Panel();
        }
        protected override void OnConfigureCell(CellEventArgs args, Control control)
        {
            if (control is Panel panel && args.Item is TreeGridItem item)
            {
                if (item.GetValue(ColumnNumber) is RenraNexObject sfObject)
                {
                    RenraNexObject = sfObject;
                    var label = new Label()
                    {
                        Text = RenraNexObject.GetType().Name,
                    };
                    panel.Content = label;
                }
                else
                {
                    // An empty label for any other value clears text left over from a previous row
                    // on a reused panel.
                    panel.Content = new Label() { Text = "" };
                }
            }

            base.OnConfigureCell(args, control);
        }
    }
}
