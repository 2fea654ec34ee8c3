/*
 * Subclass of the STUDIO ray parameter that only replaces its icon with the RenraNex red one.
 */
using System.Drawing;
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class Ray_Param : STUDIO.GH.Params.Ray_Param
{
    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    public Ray_Param() : base()
    {
    }
}
