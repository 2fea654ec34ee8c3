/*
 * Generic subclass of the STUDIO condition parameter; the type argument passes straight through
 * and only the icon changes.
 */
using System.Drawing;
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class Condition_Param<T> : STUDIO.GH.Params.Condition_Param<T>
{
    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    public Condition_Param() : base()
    {
    }
}
