/*
 * Ties a component type to its component and, through a self-referencing generic constraint, to
 * its own type. It provides the details and constraint templates for a component, regenerates and
 * finalizes details, creates base constraints on an IContextCsp, and checks whether it fits a
 * component.
 */
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Model.Solver;
using RenraNex.Model.Solver.Constraints;
using System.Collections.Generic;

namespace RenraNex.Model
{
    public interface IComponentType<TComponent, TComponentType> :
        IComponentType,
        Identifiable
        where TComponent : IComponent
        where TComponentType : IComponentType<TComponent, TComponentType>
    {
        List<IComponentDetail<TComponent>> GetDetails(TComponent component);
        List<IComponentConstraintTemplate<TComponent, TComponentType>> GetConstraintTemplates(
            TComponent component);

        void RegenerateDetails(TComponent component);
        void FinalizeDetails(TComponent component);

        IEnumerable<IConstraint> CreateBaseConstraints(
        IContextCsp csp, TComponent component);

        /// <summary>
        /// When callers leave out allowSolve, it defaults to true.
        /// </summary>
        bool IsValidTypeFor(TComponent component, bool allowSolve = true);
    }
}
