/*
 * Wraps a Revit Ceiling as Grasshopper data; casting and validity come from GH_ElementBase, and
 * Duplicate wraps the same Ceiling in a new GH_Ceiling.
 */
using Autodesk.Revit.DB;

namespace RenraNex.Revit.GH.Params
{
    internal class GH_Ceiling : GH_ElementBase<Ceiling>
    {
        public override string TypeName => "Revit Ceiling";
        public override string TypeDescription => "Autodesk.Revit.DB.Ceiling wrapper";

        public GH_Ceiling() { }
        public GH_Ceiling(Ceiling element) : base(element) { }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() => new GH_Ceiling(Value);
    }
}
