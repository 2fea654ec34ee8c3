/*
 * Subclass of the core recipe parameter that adds nothing; its constructor only calls the base.
 */
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class Recipe_Param : RenraNex.GH.Core.Params.Recipe_Param
{
    public Recipe_Param() : base()
    {
    }
}
