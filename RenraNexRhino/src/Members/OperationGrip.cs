/*
 * A custom grip that holds a reference to one operation, so code handling the grip can reach that
 * operation. Its only behaviour of its own is the singular and plural names shown to users.
 */
using Rhino;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using RenraNex.Operations;

namespace RenraNexRhino.Members
{
    public class OperationGrip : CustomGripObject
    {
        public IOperation Operation { get; set; }

        public OperationGrip(IOperation op)
        {
            Operation = op;
        }

        public override string ShortDescription(bool plural)
        {
            if (!plural) { return "operation point"; }
            return "operation points";
        }

        protected override void OnDeleteFromDocument(RhinoDoc doc)
        {
            base.OnDeleteFromDocument(doc);
        }
    } 
}
