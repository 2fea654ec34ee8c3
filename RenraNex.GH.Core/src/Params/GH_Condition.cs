/*
 * Defines the goo behind Condition_Param: GH_Condition wraps any ICondition, while GH_Condition<T>
 * wraps ICondition<T> and adds casts between itself, the untyped wrapper and GH_Condition<object>.
 * Casting in tries these condition-specific cases in order and then falls back to GH_Goo's
 * defaults, and casting out does the same. Duplicates share the wrapped condition instead of
 * copying it.
 */
using STUDIO.Core.Conditions;
using STUDIO.RhinoCommon.Extensions;
using Grasshopper.Kernel.Types;
using RH = Rhino;


namespace RenraNex.GH.Core.Params
{
    public class GH_Condition : GH_Goo<ICondition>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "Condition";
        public override string TypeDescription => "RenraNex object condition";

        public GH_Condition() { }

        public GH_Condition(ICondition condition)
        {
            Value = condition;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_Condition(Value);
        }

        /// <summary>
        /// Both overrides only defer to GH_Goo, so untyped conditions get no extra cast rules.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            return base.CastTo(ref target);
        }

        public override bool CastFrom(object source)
        {
            return base.CastFrom(source);
        }

        public override string ToString()
        {
            return Value.ToString() ;
        }
    }

    public class GH_Condition<T> : GH_Goo<ICondition<T>>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => $"Condition<{typeof(T).Name}>";
        public override string TypeDescription => $"Condition for {typeof(T).Name}";

        public GH_Condition() { }

        public GH_Condition(ICondition<T> condition)
        {
            Value = condition;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_Condition<T>(Value);
        }

        public override bool CastFrom(object source)
        {
            // An untyped wrapper is accepted only if its condition also implements ICondition<T>;
            // otherwise the next cases run.
            if (source is GH_Condition ghCon && ghCon.Value is ICondition<T> typedCon)
            {
                Value = typedCon;
                return true;
            }

            // typeof(T).IsAssignableFrom(typeof(object)) is true only when T is object, so this
            // branch applies only to GH_Condition<object> sources feeding GH_Condition<object>.
            if (source is GH_Condition<object> ghObjCon && typeof(T).IsAssignableFrom(typeof(object)))
            {
                Value = (ICondition<T>) ghObjCon.Value;
                return true;
            }

            if (source is GH_Condition<T> ghTypedCon)
            {
                Value = ghTypedCon.Value;
                return true;
            }
            
            return base.CastFrom(source);
        }

        public override bool CastTo<Q>(ref Q target)
        {
            // Q is checked against the untyped wrapper first, so a target typed as IGH_Goo or
            // object receives a GH_Condition rather than a typed one.
            if (typeof(Q).IsAssignableFrom(typeof(GH_Condition))) 
            { 
                target = (Q)(object)new GH_Condition(Value); 
                return true; 
            }
            if (typeof(Q).IsAssignableFrom(typeof(GH_Condition<object>)))
            {
                // Converting to GH_Condition<object> succeeds only if the value implements
                // ICondition<object>; if it doesn't, the remaining checks still run.
                if (Value is ICondition<object> objCon)
                { 
                    target = (Q)(object)new GH_Condition<object>(objCon);
                    return true;
                }
            }
            if (typeof(Q).IsAssignableFrom(typeof(GH_Condition<T>))) 
            { 
                target = (Q)(object)new GH_Condition<T>(Value); 
                return true; 
            }
            
            return base.CastTo(ref target);
        }

        public override string ToString()
        {
            // A missing condition prints as "Null Condition" instead of throwing.
            return Value?.ToString() ?? "Null Condition";
        }
    }
}
