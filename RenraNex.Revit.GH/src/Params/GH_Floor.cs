/*
 * Wraps a Revit Floor as Grasshopper data; GH_ElementBase supplies validity and casts, and
 * Duplicate wraps the same Floor in a new GH_Floor.
 */
using Autodesk.Revit.DB;

namespace RenraNex.Revit.GH.Params
{
    public class GH_Floor : GH_ElementBase<Floor>
    {
        public override string TypeName => "Revit Floor";
        public override string TypeDescription => "Autodesk.Revit.DB.Floor wrapper";

        public GH_Floor() { }
        public GH_Floor(Floor element) : base(element) { }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() => new GH_Floor(Value);
    }
}
