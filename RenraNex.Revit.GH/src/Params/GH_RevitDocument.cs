/*
 * Wraps a Revit Document as Grasshopper data. It accepts a Document, or a goo whose script
 * variable is one, and casts back to Document or any type Document can be assigned to.
 */
using Autodesk.Revit.DB;
using Grasshopper.Kernel.Types;

namespace RenraNex.Revit.GH.Params;

public class GH_RevitDocument : GH_Goo<Document>
{
    public override bool IsValid => (Value != null);

    public override string TypeName{get{return "Revit Document";}}
    public override string TypeDescription{get{return "Revit Document";}}

    public GH_RevitDocument(){}

    public GH_RevitDocument(Document doc){Value = doc;}

    public override IGH_Goo Duplicate(){return new GH_RevitDocument(this.Value);}

    /// <summary>
    /// The text includes the wrapped document's Title.
    /// </summary>
    public override string ToString(){return "Revit Document (" + Value.Title + ")";}

    public override bool CastFrom(object source)
    {
    if (source == null) { return false; }

    if (source is Document) {Value = (Document)source; return true;}
    if (source is IGH_Goo) 
        {
            // A goo is unwrapped once through ScriptVariable; any other source type fails the
            // cast.
            object sv = ((IGH_Goo)source).ScriptVariable();
            if (sv is Document) {Value = (Document)sv; return true;}
        }

    return false; //fail
    }

    public override bool CastTo<Q>(ref Q target)
    {
        if (Value == null) {return false;}

        // Only Document-compatible targets are served; unlike the element wrappers, there is no
        // string or id cast.
        if (typeof(Q).IsAssignableFrom(typeof(Document)))
        {
            object doc = Value; 
            target = (Q)doc;
            return true;
        }

        return false;
    }
}
