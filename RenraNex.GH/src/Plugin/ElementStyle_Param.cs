/*
 * Subclass of the STUDIO element style parameter that adds nothing; its constructor only calls the
 * base.
 */
using Grasshopper.Kernel;
using STUDIO.GH;

namespace RenraNex.GH.Plugin;

public class ElementStyle_Param : STUDIO.GH.Drawings.ElementStyle_Param
{
    public ElementStyle_Param() : base()
    {
    }
}
