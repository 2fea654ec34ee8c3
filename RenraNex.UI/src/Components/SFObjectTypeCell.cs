/*
 * Grid cell that shows the runtime type name of the RenraNexObject in a given column of a
 * TreeGridItem row, such as "Region" for an object whose runtime type is named Region.
 * OnCreateCell only makes an empty Panel, and OnConfigureCell fills it with a new Label each time
 * a row is configured.
 */
using Eto.Forms;
using RenraNex.Assemblies;
using RenraNex.Projects;
using RenraNex.UI.ViewModels;

namespace RenraNex.UI.Components
{
    public class SFObjectTypeCell : CustomCell
    {
        private readonly int ColumnNumber;
        private RenraNexObject RenraNexObject;
        public IPlatformViewModel ViewModel { get; set; }

        public SFObjectTypeCell(IPlatformViewModel vm, int column)
        {
            ViewModel = vm;
            ColumnNumber = column;
        }

        protected override Control OnCreateCell(CellEventArgs args)
        {
            return new Panel();
        }

        protected override void OnConfigureCell(CellEventArgs args,
            Control control)
        {
            if (control is Panel sfTypePanel
                && args.Item is TreeGridItem treeGridItem)
            {
                // Rows without a RenraNexObject get an empty label, so a recycled panel never
                // keeps an earlier row's type name.
                if (treeGridItem.GetValue(ColumnNumber) is RenraNexObject value)
                {
                    RenraNexObject = value;
                    // GetType reports the most derived type, so a subclass shows its own name
                    // rather than a base class name.
                    var typeLabel = new Label
                    {
                        Text = RenraNexObject.GetType().Name
                    };
                    sfTypePanel.Content = typeLabel;
                }
                else
                {
                    sfTypePanel.Content = new Label
                    {
                        Text = ""
                    };
                }


            }
            base.OnConfigureCell(args, control);
        }
    }
}
