/*
 * Wraps any Revit Element as Grasshopper data, taking validity and casts from GH_ElementBase;
 * Duplicate wraps the same Element in a new GH_Element.
 */
using Autodesk.Revit.DB;

namespace RenraNex.Revit.GH.Params
{
    public class GH_Element : GH_ElementBase<Element>
    {
        public override string TypeName => "Revit Element";
        public override string TypeDescription => "Autodesk.Revit.DB.Element wrapper";

        public GH_Element() { }
        public GH_Element(Element element) : base(element) { }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() => new GH_Element(Value);
    }
}
