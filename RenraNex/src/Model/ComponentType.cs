/*
 * Abstract base for component types that give components details and constraint templates. Each
 * list is built-in entries from overridable hooks followed by user entries. RegenerateDetails runs
 * every detail on a component, and CreateBaseConstraints expands the templates into solver
 * constraints. IsValidTypeFor builds a local context that holds only this type and asks the
 * context solver whether the component fits. It either checks the current assignment or searches
 * for a full solution.
 */
using RenraNex.Model.Solver;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Projects;
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Serialization.Discriminated;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Core.Algorithms.Csp.State;

namespace RenraNex.Model;

public abstract class ComponentType<TComponent, TComponentType>
    : RenraNexObject, IComponentType<TComponent, TComponentType>
    where TComponent : IComponent
    where TComponentType : IComponentType<TComponent, TComponentType>
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public LengthUnits LengthUnits { get; set; }
    /// <summary>
    /// Built-in details come before user details, so RegenerateDetails runs the built-in ones
    /// first. The result is a new list, so adding to it leaves UserDetails unchanged.
    /// </summary>
    public virtual List<IComponentDetail<TComponent>> GetDetails(TComponent component)
    {
        List<IComponentDetail<TComponent>> builtIn = GetBuiltInDetails(component);
        List<IComponentDetail<TComponent>> user = UserDetails;
        List<IComponentDetail<TComponent>> result = new List<IComponentDetail<TComponent>>(builtIn.Count + user.Count);

        result.AddRange(builtIn);
        result.AddRange(user);
        return result;
    }
    public virtual List<IComponentConstraintTemplate<TComponent, TComponentType>> GetConstraintTemplates(TComponent component)
    {
        List<IComponentConstraintTemplate<TComponent, TComponentType>> builtIn = GetBuiltInConstraintTemplates(component);
        List<IComponentConstraintTemplate<TComponent, TComponentType>> user = UserConstraints;
        List<IComponentConstraintTemplate<TComponent, TComponentType>> result = new List<IComponentConstraintTemplate<TComponent, TComponentType>>(builtIn.Count + user.Count);

        result.AddRange(builtIn);
        result.AddRange(user);
        return result;
    }
    protected virtual List<IComponentDetail<TComponent>> GetBuiltInDetails(TComponent component) => new List<IComponentDetail<TComponent>>();
    protected virtual List<IComponentConstraintTemplate<TComponent, TComponentType>> GetBuiltInConstraintTemplates(TComponent component)
        => new List<IComponentConstraintTemplate<TComponent, TComponentType>>();

    public List<IComponentDetail<TComponent>> UserDetails { get; set; } = new List<IComponentDetail<TComponent>>();
    public List<IComponentConstraintTemplate<TComponent, TComponentType>> UserConstraints { get; set; } = new List<IComponentConstraintTemplate<TComponent, TComponentType>>();

    /// <summary>
    /// Scales only the user details and constraints; built-in ones are produced per call by the
    /// hooks and are not touched here.
    /// </summary>
    public override void Scale(double factor)
    {
        foreach (IComponentDetail<TComponent> detail in UserDetails)
        {
            detail.Scale(factor);
        }
        foreach (IComponentConstraintTemplate<TComponent, TComponentType> constraint in UserConstraints)
        {
            constraint.Scale(factor);
        }
    }

    public virtual void RegenerateDetails(TComponent component)
    {
        foreach (IComponentDetail<TComponent> detail in GetDetails(component))
        {
            detail.Execute(component);
        }
    }

    public virtual void FinalizeDetails(TComponent component) { }

    /// <summary>
    /// The template list is gathered when this is called, but each template's CreateConstraints
    /// runs only as the returned sequence is enumerated.
    /// </summary>
    public virtual IEnumerable<IConstraint> CreateBaseConstraints(IContextCsp csp, TComponent component)
        => GetConstraintTemplates(component)
            .SelectMany(template => template.CreateConstraints(csp, component, this));
    public virtual bool IsValidTypeFor(TComponent component, bool allowSolve = true)
    {
        IComponentContext context = component.CreateLocalContext();
        // Empties any list of TComponentType already in the local context, so the check runs
        // against this type alone. The null-conditional skips the clear when the context has no
        // such list.
        context.GetComponentTypeList<TComponentType>()?.Clear();
        context.AddComponentType(this);
        IContextCsp csp = ContextSolver.CreateCsp(context);
        // With allowSolve false, only the assignment the component already has is tested, and no
        // search is made.
        if (!allowSolve)
        {
            return ContextSolver.IsCurrentAssignmentValid(context, csp, out _);
        }
        else
        {
            SolverStateRecorder recorder = null;
            // A null solution means no assignment satisfies the constraints, so the type is
            // reported as not valid.
            return null != ContextSolver.GetSolution(context, csp, ref recorder);
        }
    }
}
