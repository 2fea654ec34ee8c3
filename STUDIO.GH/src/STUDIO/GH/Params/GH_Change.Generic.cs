/*
 * Typed Grasshopper goo for changes of one type T, built on a generic interface base given
 * IChange, T and IChange<T>. Its two factory overrides let the base produce either a new
 * GH_Change<T> or a plain GH_Change around a value.
 */
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Params.Base;

namespace STUDIO.GH.Params
{
    public sealed class GH_Change<T>: GH_GenericInterfaceGooBaseIn<IChange, T, IChange<T>>
    {
        #region Properties
        public override string TypeName => $"Change<{typeof(T).Name}>";

        public override string TypeDescription => $"Change for {typeof(T).Name}";
        #endregion

        #region Constructors
        public GH_Change() : base() { }
        public GH_Change(IChange<T> value): base(value) { }
        #endregion

        protected override GH_GenericInterfaceGooBaseIn<IChange, T, IChange<T>> Create(IChange<T> value)
        {
            return new GH_Change<T>(value);
        }

        /// <summary>
        /// Lets the base wrap a change as the untyped GH_Change when only IChange is known.
        /// </summary>
        protected override GH_InterfaceGooBase<IChange> CreateNonGeneric(IChange value)
        {
            return new GH_Change(value);
        }
    }
}
