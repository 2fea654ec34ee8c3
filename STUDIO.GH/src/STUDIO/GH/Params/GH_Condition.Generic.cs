/*
 * Typed Grasshopper goo for conditions on values of type T, with casts to and from the untyped
 * GH_Condition and GH_Condition<object> so that wires of differing condition types can connect.
 * CastFrom checks the untyped wrapper first, then the object-typed one, then an exact match, and
 * otherwise defers to Grasshopper's default handling. CastTo tries targets in the same order.
 */
using Grasshopper.Kernel.Types;

using STUDIO.Core.Conditions;

namespace STUDIO.GH.Params
{
	public class GH_Condition<T> : GH_Goo<ICondition<T>>
	{
        #region Properties

        public override bool IsValid => Value != null;
        public override string TypeName => $"Condition<{typeof(T).Name}>";
        public override string TypeDescription => $"Condition for {typeof(T).Name}";

        #endregion

        #region Constructors

        public GH_Condition() : base() { }
        public GH_Condition(ICondition<T> condition) : base(condition) { }

        #endregion

        #region Methods

        public override IGH_Goo Duplicate()
        {
            return new GH_Condition<T>(Value);
        }

        /// <summary>
        /// An untyped source is accepted only when its condition also implements
        /// ICondition&lt;T&gt;. For example, an ICondition&lt;string&gt; unwraps into
        /// GH_Condition&lt;string&gt; but not into GH_Condition&lt;int&gt;, and in that case it
        /// falls through to the later checks.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source is GH_Condition conditionNonGeneric)
            {
                if (conditionNonGeneric.Value is ICondition<T> typedCondition)
                {
                    Value = typedCondition;
                    return true;
                }
            }

            if (source is GH_Condition<object> conditionObject)
            {
                // Only object is assignable from object, so this branch succeeds only when T is
                // object.
                if (typeof(T).IsAssignableFrom(typeof(object)))
                {
                    Value = (ICondition<T>)conditionObject.Value;
                    return true;
                }
            }

            if (source is GH_Condition<T> condition)
            {
                Value = condition.Value;
                return true;
            }

            return base.CastFrom(source);
        }

        public override bool CastTo<Q>(ref Q target)
        {
            // This check comes first, so a target declared as IGH_Goo or object receives an
            // untyped GH_Condition rather than a typed one.
            if (typeof(Q).IsAssignableFrom(typeof(GH_Condition)))
            {
                target = (Q)(object)(new GH_Condition(Value));
                return true;
            }

            if (typeof(Q).IsAssignableFrom(typeof(GH_Condition<object>)))
            {
                if (Value is ICondition<object> conditionObject)
                {
                    target = (Q)(object)(new GH_Condition<object>(conditionObject));
                    return true;
                }
            }

            if (typeof(Q).IsAssignableFrom(typeof(GH_Condition<T>)))
            {
                target = (Q)(object)(new GH_Condition<T>(Value));
                return true;
            }

            return base.CastTo<Q>(ref target);
        }

        public override string ToString()
        {
            return Value?.ToString() ?? "Null Condition";
        }
        
        #endregion
    }         
}
