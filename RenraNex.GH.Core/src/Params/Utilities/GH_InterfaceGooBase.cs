using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel.Types;

namespace RenraNex.GH.Core.Params.Utilities
{
    /// <summary>
    /// Is a base goo for values of a reference type TBase. It is valid when non-null, duplicates
    /// through the subclass Create factory, and prints "Null" plus the type name when empty.
    /// </summary>
    public abstract class GH_InterfaceGooBase<TBase> : GH_Goo<TBase> where TBase : class
    {
        protected abstract GH_InterfaceGooBase<TBase> Create(TBase value);

        public override bool IsValid => Value != null;
        public override IGH_Goo Duplicate() => Create(Value);
        public override string ToString() => Value?.ToString() ?? $"Null {TypeName}";
    }
}
