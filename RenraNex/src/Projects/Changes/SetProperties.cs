using System.Drawing;
using STUDIO.Core.Changes;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Projects.Changes;

/// <summary>
/// Changes an <see cref="IRenraNexObject"/>'s basic properties, such as its Name and Color.
/// </summary>
public class SetProperties : Change<IRenraNexObject>
{
    public string Name { get; set; }
    public Color? Color { get; set; }

    public override void Apply(IRenraNexObject value)
    {
        // Null Name or Color leaves that property unchanged, so one change can set just one of
        // them.
        if (Name != null)
        {
            value.Name = Name;
        }
        if (Color.HasValue)
        {
            value.Color = Color.Value;
        }
    }

}
