namespace RenraNexUI.Components;

/// <summary>
/// Grid cell that shows the Name of the RenraNexObject held in its column of a TreeGridItem.
/// </summary>
public class SFObjectNameCell : CustomCell
{
    private int columnNumber { get; set; }

    private Label textBox { get; set; }

    private RenraNex.Projects.RenraNexObject renraNexObject { get; set; }

    private ViewModels.BaseViewModel viewModel { get; set; }

    public SFObjectNameCell(ViewModels.BaseViewModel vm, int column)
    {
        viewModel = vm;
        columnNumber = column;
    }

    protected override Control OnCreateCell(CellEventArgs args)
    {
        // The cell's Label is set in OnConfigureCell, because cells are created once and then
        // reused for different rows.
        return new Panel();
    }

    protected override void OnConfigureCell(CellEventArgs args, Control control)
    {
        if (control is Panel panel && args.Item is TreeGridItem item)
        {
            if (item.GetValue(columnNumber) is RenraNex.Projects.RenraNexObject renraNexObject)
            {
                this.renraNexObject = renraNexObject;
                textBox = new Label { Text = renraNexObject.Name };
                panel.Content = textBox;
            }
            else
            {
                // If the column value is not a RenraNexObject, the cell is left empty.
                panel.Content = null;
            }
        }

        base.OnConfigureCell(args, control);
    }
}
