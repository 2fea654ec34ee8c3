/*
 * Subclass of the non-generic STUDIO change parameter that only replaces its icon with the
 * RenraNex red one.
 */
using System.Drawing;
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class Change_Param : STUDIO.GH.Params.Change_Param
{
    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    public Change_Param() : base()
    {
    }
}
