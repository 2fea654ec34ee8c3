/*
 * Subclass of the non-generic STUDIO condition parameter that only replaces its icon with the
 * RenraNex red one.
 */
using System.Drawing;
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class Condition_Param : STUDIO.GH.Params.Condition_Param
{
    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    public Condition_Param() : base()
    {
    }
}
