/*
 * Wraps a Revit ElementFilter as Grasshopper data. CastFrom accepts a filter directly or a goo
 * whose script variable is a filter. Through reflection, it also accepts a goo with a public
 * instance property named Value or Filter that holds a filter. CastTo gives back the filter, or
 * its ToString text for a string target.
 */
using Autodesk.Revit.DB;
using Grasshopper.Kernel.Types;

namespace RenraNex.Revit.GH.Params;

public class GH_ElementFilter : GH_Goo<ElementFilter>
{
    public override string TypeName => "Revit Element Filter";
    public override string TypeDescription => "Autodesk.Revit.DB.ElementFilter wrapper";
    /// <summary>
    /// Unlike the element wrappers, validity needs no document, only a non-null filter.
    /// </summary>
    public override bool IsValid => Value != null;

    public GH_ElementFilter() { }

    public GH_ElementFilter(ElementFilter filter) => Value = filter;

    public override string? ToString() => Value?.ToString();

    public override bool CastFrom(object source)
    {
        if (source is null) return false;

        if (source is ElementFilter f)
        {
            Value = f;
            return true;
        }

        if (source is IGH_Goo goo)
        {
            if (goo.ScriptVariable() is ElementFilter sv)
            {
                Value = sv;
                return true;
            }

            // Fallback for goo whose script variable is not a filter. Value is tried before
            // Filter, and a property that exists but holds something else is skipped.
            var t = goo.GetType();
            foreach (string prop in new[] { "Value", "Filter" })
            {
                var p = t.GetProperty(prop, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                if (p == null) continue;
                if (p.GetValue(goo) is ElementFilter sp)
                {
                    Value = sp;
                    return true;
                }
            }
        }

        return false;
    }

    public override bool CastTo<Q>(ref Q target)
    {
        if (Value == null) return false;

        if (typeof(Q).IsAssignableFrom(typeof(ElementFilter)))
        {
            target = (Q)(object)Value;
            return true;
        }

        if (typeof(Q) == typeof(string))
        {
            target = (Q)(object)Value.ToString();
            return true;
        }

        return false;
    }

    public override IGH_Goo Duplicate() => new GH_ElementFilter(Value);
}
