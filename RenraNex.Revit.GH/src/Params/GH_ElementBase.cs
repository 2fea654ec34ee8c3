/*
 * Shared base for the Revit element wrappers. A wrapper is valid only while it holds an element
 * that still has a document. CastTo hands out the element itself, its UniqueId as a string, or its
 * ElementId, depending on the requested type.
 */
using Autodesk.Revit.DB;
using Grasshopper.Kernel.Types;

namespace RenraNex.Revit.GH.Params
{
    public abstract class GH_ElementBase<T> : GH_Goo<T> where T : Element
    {
        public GH_ElementBase() { }
        public GH_ElementBase(T element) => Value = element;
        public override bool IsValid => Value != null && Value.Document != null;
        public override string? ToString() => Value?.ToString();

        /// <summary>
        /// Casting to Element type or reversing cast from GH_Element to Revit.Element. 
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            // An empty wrapper casts to nothing.
            if (Value == null) return false;

            // The checks run in order and the first match wins, so any Q that T can be assigned to
            // receives the element object.
            if (typeof(Q).IsAssignableFrom(typeof(T)))
            {
                object element = Value;
                target = (Q)element;
                return true;
            }
            if (typeof(Q).IsAssignableFrom(typeof(Element)))
            {
                object element = Value;
                target = (Q)element;
                return true;
            }
            // A string target receives the element's UniqueId, not the text from ToString.
            if (typeof(Q) == typeof(string))
            {
                object uniqueId = Value.UniqueId;
                target = (Q)uniqueId;
                return true;
            }
            if (typeof(Q) == typeof(ElementId))
            {
                object Id = Value.Id;
                target = (Q)Id;
                return true;
            }

            return false;
        }
    }
}
