/*
 * Wraps a Revit Wall as Grasshopper data; GH_ElementBase supplies validity and casts, and
 * Duplicate wraps the same Wall in a new GH_Wall.
 */
using Autodesk.Revit.DB;

namespace RenraNex.Revit.GH.Params
{
    public sealed class GH_Wall : GH_ElementBase<Wall>
    {
        public override string TypeName => "Revit Wall";
        public override string TypeDescription => "Autodesk.Revit.DB.Wall wrapper";

        public GH_Wall() { }
        public GH_Wall(Wall wall) : base(wall) { }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() => new GH_Wall(Value);
    }
}
