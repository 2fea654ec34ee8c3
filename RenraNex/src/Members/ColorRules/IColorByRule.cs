/*
 * Maps an item to a color, and the contravariant T lets a base-type rule serve derived types.
 */
using System.Drawing;

namespace RenraNex.Members.ColorRules
{
    public interface IColorByRule<in T>
    {
        Color GetColor(T item);
    }
}
