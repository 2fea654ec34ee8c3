/*
 * Typed Grasshopper wrapper for ICondition<T> that converts to and from the untyped GH_Condition.
 * CastFrom unwraps an untyped condition only when its value really implements ICondition<T>;
 * otherwise it falls back to default goo casting. CastTo wraps the same condition instance in a
 * GH_Condition whenever the target type can hold one.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Conditions;

namespace RenraNexGH
{
    public class GH_Condition<T> : GH_Goo<ICondition<T>>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => $"Condition<{typeof(T).Name}>";

        public override string TypeDescription => $"Condition for {typeof(T).Name}";

        public GH_Condition() { }

        public GH_Condition(ICondition<T> condition) { Value = condition; }

        public override IGH_Goo Duplicate() { return new GH_Condition<T>(Value); }

        public override bool CastFrom(object source)
        {
            if (source is GH_Condition)
            {
                GH_Condition goo = source as GH_Condition;

                if (goo.Value is ICondition<T> condition)
                {
                    Value = condition;

                    return true;
                }
            }

            return base.CastFrom(source);
        }

        public override bool CastTo<Q>(ref Q target)
        {
            // The check asks whether Q can hold a GH_Condition. So Q as GH_Condition, IGH_Goo or
            // object all take this branch and never reach the base cast.
            if (typeof(Q).IsAssignableFrom(typeof(GH_Condition)))
            {
                target = (Q)(object)new GH_Condition(Value);
                return true;
            }

            return base.CastTo(ref target);
        }

        /// <summary>
        /// A null Value gives placeholder text here instead of failing.
        /// </summary>
        public override string ToString() { return Value?.ToString() ?? "Null Condition"; }
    }
}
