/*
 * Shows, in a tree grid column, the name of the assembly that a row holds at a chosen column
 * index. OnCreateCell hands back an empty panel, and OnConfigureCell fills it with a label when
 * the row's value is an IAssembly and empties it otherwise.
 */
using Eto.Forms;
using STUDIO.Core.DataStructures.Trees;
using RenraNex.Assemblies;
using RenraNex.IO.Export.Trees.Ops.Group;
using RenraNex.Members;
using RenraNex.UI.ViewModels;

namespace RenraNex.UI.Components;

public class AssemblyCell : CustomCell
{
    int columnNumber { get; set; }
    Label label { get; set; }
    IAssembly renraNexObject { get; set; }

    public AssemblyCell(IPlatformViewModel vm, int column)
    {
        columnNumber = column;
    }

    protected override Control OnCreateCell(CellEventArgs args)
    {
        return new Panel();
    }

    /// <summary>
    /// The panel's content is replaced when the column holds an IAssembly; otherwise the
    /// panel is cleared.
    /// </summary>
    protected override void OnConfigureCell(CellEventArgs args, Control control)
    {
        if (control is Panel panel)
        {
            var row = args.Item as TreeGridItem;

            // When the item is not a TreeGridItem, row is null and the else branch clears the
            // panel.
            if (row?.GetValue(columnNumber) is IAssembly assembly)
            {
                renraNexObject = assembly;
                label = new Label() { Text = renraNexObject.Name };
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
