/*
 * Base for templates that turn one component and its type into solver constraints. The untyped
 * CreateConstraints casts its arguments and forwards them to the typed abstract overload that
 * subclasses implement. Scale does nothing unless a subclass overrides it.
 */
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Model.Solver.Constraints
{
    // this type should be serialized as a discriminated type, to distinguish constraints, which
    // are specific to member types, and general constraints
    [JsonConverter(typeof(DiscriminatedConverter<IComponentConstraintTemplate>))]
    public abstract class ComponentConstraintTemplate
        <TComponent, TComponentType>
        : IComponentConstraintTemplate<TComponent, TComponentType>, IScalable
        where TComponent : IComponent
        where TComponentType : IComponentType<TComponent, TComponentType>
    {
        public List<IConstraint> CreateConstraints(IContextCsp csp, IComponent component, IComponentType type)
        {
            // An argument of another runtime type makes the cast throw instead of being skipped.
            return CreateConstraints(csp, (TComponent)component, (TComponentType)type);
        }
        public abstract List<IConstraint> CreateConstraints(IContextCsp csp, TComponent component, TComponentType type);

        public virtual void Scale(double factor) { }
    }
}
