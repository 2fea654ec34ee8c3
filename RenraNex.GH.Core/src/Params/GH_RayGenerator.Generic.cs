/*
 * Wraps a typed IRayGenerator<T> as Grasshopper data and treats it as valid whenever a generator
 * is held. Casting links three wrappers: the non-generic GH_RayGenerator, GH_RayGenerator<object>
 * and this same closed type. When none of them applies, the GH_Goo base behaviour is used.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry.Rays.Generators;

namespace RenraNex.GH.Core.Params
{
    public class GH_RayGenerator<T> : GH_Goo<IRayGenerator<T>>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => $"RayGenerator<{typeof(T).Name}>";
        public override string TypeDescription => $"Ray Generator for {typeof(T).Name}";


        public GH_RayGenerator() { }
        public GH_RayGenerator(IRayGenerator<T> rayGenerator)
        {
            this.Value = rayGenerator;
        }

        public override IGH_Goo Duplicate() => new GH_RayGenerator<T>(this.Value);

        /// <summary>
        /// The checks run in order and the first match wins: first a non-generic wrapper whose
        /// generator implements IRayGenerator&lt;T&gt;, then the object-typed wrapper, then the
        /// same typed wrapper.
        /// </summary>
        public override bool CastFrom(object source)
        {
            // If the source is a GH_RayGenerator, cast it to this type if possible
            if (source is GH_RayGenerator generator && generator.Value is IRayGenerator<T> typedGenerator)
            {
                this.Value = typedGenerator;
                return true;
            }
            else if (source is GH_RayGenerator<object> objectGenerator && typeof(T).IsAssignableFrom(typeof(object)))
            {
                this.Value = (IRayGenerator<T>)objectGenerator.Value;
                return true;
            }
            else if (source is GH_RayGenerator<T> typedGen)
            {
                this.Value = typedGen.Value;
                return true;
            }

            return base.CastFrom(source);
        }

        /// <summary>
        /// The first branch matches whenever Q is assignable from GH_RayGenerator, including
        /// object, so such targets get the non-generic wrapper even if a typed one would fit.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q).IsAssignableFrom(typeof(GH_RayGenerator)))
            {
                target = (Q)(object)new GH_RayGenerator(this.Value);
                return true;
            }
            else if (typeof(Q).IsAssignableFrom(typeof(GH_RayGenerator<object>)) && this.Value is IRayGenerator<object> objectGenerator)
            {
                target = (Q)(object)new GH_RayGenerator<object>(objectGenerator);
                return true;
            }else if(typeof(Q).IsAssignableFrom(typeof(GH_RayGenerator<T>)))
            {
                target = (Q)(object)new GH_RayGenerator<T>(this.Value);
                return true;
            }

            return base.CastTo<Q>(ref target);
        }

        public override string ToString()
        {
            return Value?.ToString() ?? "Null Ray Generator";
        }
    }
}
