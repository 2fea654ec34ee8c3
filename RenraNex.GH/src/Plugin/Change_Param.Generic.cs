/*
 * Generic subclass of the STUDIO change parameter that only replaces the icon with the RenraNex
 * red one.
 */
using System.Drawing;
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class Change_Param<T> : STUDIO.GH.Params.Change_Param<T>
{
    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    public Change_Param() : base()
    {
    }
}
