/*
 * Creates constraints on an IContextCsp for a component and its type, in an untyped form and in a
 * typed form that extends it. A typed template must therefore implement both CreateConstraints
 * overloads.
 */
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Model.Solver.Constraints
{
    [JsonConverter(typeof(DiscriminatedConverter<IComponentConstraintTemplate>))]
    public interface IComponentConstraintTemplate : IScalable
    {
        List<IConstraint> CreateConstraints(
            IContextCsp csp, IComponent component, IComponentType type);
    }

    /// <summary>
    /// Both interfaces name the same DiscriminatedConverter, the one built on the untyped
    /// interface.
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverter<IComponentConstraintTemplate>))]
    public interface IComponentConstraintTemplate<TComponent, TComponentType> :
        IComponentConstraintTemplate
        where TComponent : IComponent
        where TComponentType : IComponentType<TComponent, TComponentType>
    {
        List<IConstraint> CreateConstraints(
            IContextCsp csp, TComponent component, TComponentType type);
    }
}
