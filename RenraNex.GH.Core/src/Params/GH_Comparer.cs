/*
 * Goo wrappers that carry comparers through Grasshopper: an untyped one that holds any object and
 * a typed one that holds IComparer<T>. The typed form converts to and from the untyped form. A
 * comparer can therefore pass between parameters that expect different element types, as long as
 * the held object implements the interface each one needs.
 */
using Grasshopper.Kernel.Types;
using System.Collections.Generic;

namespace RenraNex.GH.Core.Params
{
    public class GH_Comparer : GH_Goo<object>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "Comparer";
        public override string TypeDescription => "RenraNex object comparer";

        public GH_Comparer() { }

        public GH_Comparer(object comparer)
        {
            Value = comparer;
        }

        public override IGH_Goo Duplicate() => new GH_Comparer(Value);

        public override string ToString() => Value.ToString();
    }

    public class GH_Comparer<T> : GH_Goo<IComparer<T>>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "Comparer<" + typeof(T).Name + ">";
        public override string TypeDescription => "Comparer for " + typeof(T).Name;

        public GH_Comparer() { }

        public GH_Comparer(IComparer<T> comparer)
        {
            Value = comparer;
        }

        public override IGH_Goo Duplicate() => new GH_Comparer<T>(Value);

        public override bool CastFrom(object source)
        {
            // IComparer<T> is contravariant, so an untyped wrapper that holds an IComparer<object>
            // also passes this test for any reference type T, such as string.
            if (source is GH_Comparer nonGeneric && nonGeneric.Value is IComparer<T> typedComparer)
            {
                Value = typedComparer;
                return true;
            }

            // IsAssignableFrom(typeof(object)) holds only when T is object itself, so this branch
            // applies only to GH_Comparer<object> sources.
            if (source is GH_Comparer<object> objectComparer && typeof(T).IsAssignableFrom(typeof(object)))
            {
                Value = (IComparer<T>)objectComparer.Value;
                return true;
            }

            if (source is GH_Comparer<T> comparer)
            {
                Value = comparer.Value;
                return true;
            }

            return false;
        }

        public override bool CastTo<Q>(ref Q target)
        {
            // Any Q that GH_Comparer can be assigned to, including IGH_Goo and object, takes this
            // first branch and gets an untyped wrapper. The typed targets are reached only when Q
            // is more specific.
            if (typeof(Q).IsAssignableFrom(typeof(GH_Comparer)))
            {
                target = (Q)(object)new GH_Comparer(Value);
                return true;
            }

            if (typeof(Q).IsAssignableFrom(typeof(GH_Comparer<object>)))
            {
                if (Value is IComparer<object> objectComparer)
                {
                    target = (Q)(object)new GH_Comparer<object>(objectComparer);
                    return true;
                }
            }

            if (typeof(Q).IsAssignableFrom(typeof(GH_Comparer<T>)))
            {
                target = (Q)(object)new GH_Comparer<T>(Value);
                return true;
            }

            return false;
        }

        public override string ToString() => Value?.ToString() ?? "Null Comparer";
    }
}
