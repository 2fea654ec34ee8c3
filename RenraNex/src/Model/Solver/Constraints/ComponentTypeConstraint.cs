using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;

namespace RenraNex.Model.Solver.Constraints
{
    /// <summary>
    /// Constraint which ensures that a specific component type is selected for the associated variable.
    /// For use by templates. If the variable has the specified component type, then defer to the
    /// supplied constraint. Otherwise, this constraint passes unconditionally.
    /// </summary>
    public class ComponentTypeConstraint<TComponent, TComponentType> : ConditionalConstraint<TComponent, TComponentType>
        where TComponent : IComponent
        where TComponentType : IComponentType<TComponent, TComponentType>
    {
        IVariable<TComponent, TComponentType> _variable;
        TComponentType _componentType;

        public ComponentTypeConstraint(IConstraint constraint, IVariable<TComponent, TComponentType> variable, TComponentType componentType) : base(constraint, variable)
        {
            _variable = variable;
            _componentType = componentType;
        }

        /// <summary>
        /// Inactive while the type variable is unassigned, so the wrapped constraint is not checked
        /// against a partial assignment.
        /// </summary>
        public override bool IsActive(Assignment assignment)
        {
            if (!assignment.IsAssigned(_variable)) return false;
            // Equals is used, so a type instance that is equal but distinct still activates the
            // constraint.
            if (!assignment.GetValue(_variable).Equals(_componentType)) return false;

            return true;
        }
    }
}
