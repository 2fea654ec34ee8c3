/*
 * Provides the goo types behind Change_Param: GH_Change wraps an IChange and GH_Change<T> wraps an
 * IChange<T>. Both get their behaviour from interface goo base classes and only supply names plus
 * factory methods. The generic one gives two factories, one for its own typed form and one that
 * produces the untyped GH_Change.
 */
using STUDIO.Core.Changes.Abstractions;
using STUDIO.RhinoCommon.Extensions;
using Grasshopper.Kernel.Types;
using RH = Rhino;
using RenraNex.GH.Core.Params.Utilities;


namespace RenraNex.GH.Core.Params
{
    public class GH_Change : GH_InterfaceGooBase<IChange>
    {
        public override string TypeName => $"Change";
        public override string TypeDescription => $"Change";

        public GH_Change() { }
        public GH_Change(IChange value) { Value = value; }

        protected override GH_InterfaceGooBase<IChange> Create(IChange value)
        {
            return new GH_Change(value);
        }
    }

    public sealed class GH_Change<T> : GH_GenericInterfaceGooBaseIn<IChange, T, IChange<T>>
    {
        public override string TypeName => $"Change<{typeof(T).Name}>";
        public override string TypeDescription => $"Change for {typeof(T).Name}";

        public GH_Change() { }
        public GH_Change(IChange<T> value) { Value = value; }

        protected override GH_GenericInterfaceGooBaseIn<IChange, T, IChange<T>> Create(IChange<T> value)
        {
            return new GH_Change<T>(value);
        }

        protected override GH_InterfaceGooBase<IChange> CreateNonGeneric(IChange value)
        {
            return new GH_Change(value);
        }
    }
}
