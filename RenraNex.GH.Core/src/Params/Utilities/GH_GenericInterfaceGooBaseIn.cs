using System.Reflection;
using Grasshopper.Kernel.Types;

namespace RenraNex.GH.Core.Params.Utilities
{
    /// <summary>
    /// Is a base for goo that holds a TGen, a more specific type than TBase. Subclasses supply the
    /// Create factory used by Duplicate. CastFrom accepts a raw TGen, a non-generic
    /// GH_InterfaceGooBase&lt;TBase&gt; holding a TGen, or any object with a public readable Value
    /// holding a TGen, in that order. Anything else goes to the GH_Goo base cast.
    /// </summary>
    public abstract class GH_GenericInterfaceGooBaseIn<TBase, TArg, TGen> : GH_Goo<TGen>
        where TBase : class
        where TGen : class, TBase
    {
        protected abstract GH_GenericInterfaceGooBaseIn<TBase, TArg, TGen> Create(TGen value);
        protected abstract GH_InterfaceGooBase<TBase> CreateNonGeneric(TBase value);
        public override bool IsValid => Value != null;

        /// <summary>
        /// The copy is made by the subclass factory with the same Value reference.
        /// </summary>
        public override IGH_Goo Duplicate() => Create(Value);

        public override string ToString() => Value?.ToString() ?? $"Null {TypeName}";

        public override bool CastFrom(object source)
        {
            // Null is rejected first because TryExtractValue calls GetType on the source.
            if (source == null)
                return false;

            if (source is TGen generator)
            {
                Value = generator;
                return true;
            }

            if (source is GH_InterfaceGooBase<TBase> nonGeneric && nonGeneric.Value is TGen typed)
            {
                Value = typed;
                return true;
            }

            // Allow casting from any goo type with a compatible Value
            if (TryExtractValue(source, out var inner))
            {
                if (inner is TGen typedInner)
                {
                    Value = typedInner;
                    return true;
                }
            }

            return base.CastFrom(source);
        }

        /// <summary>
        /// Returns true whenever a public readable Value property exists, even if it holds null;
        /// the caller's is-TGen test rejects null. If more than one public Value property matches,
        /// GetProperty throws AmbiguousMatchException.
        /// </summary>
        private static bool TryExtractValue(object source, out object value)
        {
            value = null;
            var prop = source.GetType().GetProperty("Value",
                BindingFlags.Instance | BindingFlags.Public);
            if (prop == null || !prop.CanRead) return false;
            value = prop.GetValue(source);
            return true;
        }
    }
}
