/*
 * Wraps ray generators for Grasshopper in two forms: a non-generic wrapper around IRayGenerator
 * and a generic one around IRayGenerator<T>. The generic wrapper converts both ways with the
 * non-generic one and with the object-typed variant, and otherwise defers to the base cast.
 * Duplicate in both wraps the same generator object again instead of copying it.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry.Rays.Generators;

namespace STUDIO.GH.Params
{
    public class GH_RayGenerator : GH_Goo<IRayGenerator>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "Ray Generator";
        public override string TypeDescription => "Ray Generator";

        public GH_RayGenerator() { }

        public GH_RayGenerator(IRayGenerator rayGenerator)
        {
            Value = rayGenerator;
        }

        public override IGH_Goo Duplicate() => new GH_RayGenerator(Value);

        public override string ToString() => Value.ToString();
    }

    public class GH_RayGenerator<T> : GH_Goo<IRayGenerator<T>>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => $"RayGenerator<{typeof(T).Name}>";
        public override string TypeDescription => $"Ray Generator for {typeof(T).Name}";

        public GH_RayGenerator() { }

        public GH_RayGenerator(IRayGenerator<T> rayGenerator)
        {
            Value = rayGenerator;
        }

        public override IGH_Goo Duplicate() => new GH_RayGenerator<T>(Value);

        /// <summary>
        /// Branches are tried in order and only the first matching source type is examined; a
        /// non-generic source converts only when its generator also implements
        /// IRayGenerator&lt;T&gt;, otherwise the base cast decides.
        /// </summary>
        public override bool CastFrom(object source)
        {
            // Handle non-generic GH_RayGenerator
            if (source is GH_RayGenerator nonGeneric)
            {
                if (nonGeneric.Value is IRayGenerator<T> typed)
                {
                    Value = typed;
                    return true;
                }
            }
            // Handle GH_RayGenerator<object> when T is object
            else if (source is GH_RayGenerator<object> objGeneric)
            {
                // True only when T is object, so for any other T an object-typed source is handed
                // to the base cast.
                if (typeof(T).IsAssignableFrom(typeof(object)))
                {
                    Value = (IRayGenerator<T>)objGeneric.Value;
                    return true;
                }
            }
            else if (source is GH_RayGenerator<T> typedGeneric)
            {
                Value = typedGeneric.Value;
                return true;
            }

            return base.CastFrom(source);
        }

        /// <summary>
        /// Checks run in order, so a broad target such as object or IGH_Goo is met by the first
        /// branch and receives a non-generic wrapper; that wrapper compiles only because
        /// IRayGenerator&lt;T&gt; converts implicitly to IRayGenerator.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            // Handle casting to non-generic GH_RayGenerator
            if (typeof(Q).IsAssignableFrom(typeof(GH_RayGenerator)))
            {
                target = (Q)(object)new GH_RayGenerator(Value);
                return true;
            }
            // Handle casting to GH_RayGenerator<object> when T is any type
            else if (typeof(Q).IsAssignableFrom(typeof(GH_RayGenerator<object>)))
            {
                // When the generator is not an IRayGenerator<object>, no wrapper is made and the
                // else-if chain skips the same-type branch, leaving the base cast to decide.
                if (Value is IRayGenerator<object> objGenerator)
                {
                    target = (Q)(object)new GH_RayGenerator<object>(objGenerator);
                    return true;
                }
            }
            // Handle casting to the same type
            else if (typeof(Q).IsAssignableFrom(typeof(GH_RayGenerator<T>)))
            {
                target = (Q)(object)new GH_RayGenerator<T>(Value);
                return true;
            }

            return base.CastTo(ref target);
        }

        /// <summary>
        /// A null Value yields a fixed placeholder text instead of a call on null.
        /// </summary>
        public override string ToString() => Value?.ToString() ?? "Null Ray Generator";
    }
}
