/*
 * Untyped Grasshopper goo for any IChange. The interface base supplies the behaviour and gets
 * fresh wrappers through Create.
 */
using Grasshopper.Kernel.Types;

using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Params.Base;

namespace STUDIO.GH.Params
{
    public class GH_Change: GH_InterfaceGooBase<IChange>
    {
        #region Properties
        public override string TypeName => "Change";

        public override string TypeDescription => "Change";
        #endregion

        #region Constructors
        public GH_Change() : base() { }
        public GH_Change(IChange value): base(value) { }
        #endregion

        /// <summary>
        /// Returns the concrete GH_Change type, which is also what
        /// GH_Change&lt;T&gt;.CreateNonGeneric builds.
        /// </summary>
        protected override GH_InterfaceGooBase<IChange> Create(IChange value)
        {
            return new GH_Change(value);
        }

    }
}
