/*
 * Subclass of the STUDIO grid item parameter that only replaces its icon with the RenraNex red
 * one.
 */
using System.Drawing;
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class GridItem_Param : STUDIO.GH.Params.GridItem_Param
{
    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    public GridItem_Param() : base()
    {
    }
}
