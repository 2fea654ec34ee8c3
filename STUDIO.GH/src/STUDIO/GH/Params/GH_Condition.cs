/*
 * Untyped Grasshopper goo for any ICondition. GH_Condition<T> converts to and from it, while its
 * own cast overrides pass straight through to Grasshopper's defaults.
 */
using Grasshopper.Kernel.Types;

using STUDIO.Core.Conditions;

namespace STUDIO.GH.Params
{
	public class GH_Condition : GH_Goo<ICondition>
	{
        #region Properties

        public override bool IsValid => Value != null;
        public override string TypeName => "Condition";
        public override string TypeDescription => "RenraNex object condition";

        #endregion

        #region Constructors

        public GH_Condition() : base() { }
        public GH_Condition(ICondition condition) : base(condition) { }

        #endregion

        #region Methods

        public override IGH_Goo Duplicate()
        {
            // The new wrapper holds the same ICondition reference, so both goo instances point at
            // one condition object.
            return new GH_Condition(Value);
        }

        public override bool CastTo<Q>(ref Q target)
        {
            return base.CastTo<Q>(ref target);
        }

        public override bool CastFrom(object source)
        {
            return base.CastFrom(source);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
        
        #endregion
    }         
}
