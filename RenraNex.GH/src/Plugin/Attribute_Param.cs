/*
 * Subclasses the shared STUDIO attribute parameter only to show the RenraNex red icon; the
 * constructor just calls the base.
 */
using System.Drawing;
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class Attribute_Param : STUDIO.GH.Params.Attribute_Param
{
    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    public Attribute_Param() : base()
    {
    }
}
