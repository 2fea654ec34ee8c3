// Constraint between the values of two variables. Holds while either is unassigned.
namespace STUDIO.Core.Algorithms.Csp.Constraints
{
    /// <summary>
    /// Tests a two-argument predicate against the values assigned to two variables. Both variables
    /// go to the base constructor as the constraint's named variables, and IsSatisfied reads their
    /// values with the typed GetValue before calling Predicate.
    /// </summary>
    public class BinaryConstraint<TObj1, TVal1, TObj2, TVal2> : ConstraintBase
    {
        private readonly Func<TVal1, TVal2, bool> _predicate;

        public BinaryConstraint(IVariable<TObj1, TVal1> variable1, IVariable<TObj2, TVal2> variable2, Func<TVal1, TVal2, bool> predicate)
            : this(variable1, variable2)
        {
            _predicate = predicate;
        }

        /// <summary>
        /// Leaves the delegate unset, so a subclass built with this constructor supplies its test
        /// by overriding Predicate.
        /// </summary>
        protected BinaryConstraint(IVariable<TObj1, TVal1> variable1, IVariable<TObj2, TVal2> variable2)
            : base(new IVariable[] { variable1, variable2 })
        {
            Variable1 = variable1;
            Variable2 = variable2;
        }

        protected IVariable<TObj1, TVal1> Variable1 { get; }

        protected IVariable<TObj2, TVal2> Variable2 { get; }

        protected virtual bool Predicate(TVal1 value1, TVal2 value2) => _predicate(value1, value2);

        public override bool IsSatisfied(Assignment assignment)
        {
            // Returning true here lets callers check partial assignments without GetValue throwing
            // KeyNotFoundException.
            if (!assignment.IsAssigned(Variable1) || !assignment.IsAssigned(Variable2))
                return true;
            return Predicate(assignment.GetValue(Variable1), assignment.GetValue(Variable2));
        }
    }
}
