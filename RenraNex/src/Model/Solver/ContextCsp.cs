/*
 * Describes a constraint problem over a model's components as a Problem subclass that also keeps
 * five lookup dictionaries. Each dictionary maps a component id to one kind of variable, and the
 * normal variables are keyed by member id together with segment index. Each Add method stores a
 * variable under its key and then registers it with the base problem through AddVariable, so the
 * solver sees it and callers can find it again by id. The parameterless constructor starts with
 * empty dictionaries that are filled through these methods.
 */
using System;
using System.Collections.Generic;
using RenraNex.Members;
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Geometry;
using RenraNex.Connections;

namespace RenraNex.Model.Solver
{
  public class ContextCsp : Problem, IContextCsp, IProblem
  {
    /// <summary>
    /// The key pairs a member id with a segment index, so one member has one normal variable per
    /// axis segment.
    /// </summary>
    public Dictionary<(Guid, int), IVariable<(Member, MemberSegment), Vector3d>> NormalVariables { get; } = new Dictionary<(Guid, int), IVariable<(Member, MemberSegment), Vector3d>>();

    public Dictionary<Guid, IVariable<Member, IMemberType>> MemberTypeVariables { get; } = new Dictionary<Guid, IVariable<Member, IMemberType>>();

    public Dictionary<Guid, IVariable<Member, XJustification>> XJustificationVariables { get; } = new Dictionary<Guid, IVariable<Member, XJustification>>();

    public Dictionary<Guid, IVariable<Member, YJustification>> YJustificationVariables { get; } = new Dictionary<Guid, IVariable<Member, YJustification>>();

    public Dictionary<Guid, IVariable<Connection, IConnectionType>> ConnectionTypeVariables { get; } = new Dictionary<Guid, IVariable<Connection, IConnectionType>>();

    /// <summary>
    /// Stores the given dictionaries by reference and does not call AddVariable, so the variables
    /// they hold are not registered with the base problem through this constructor.
    /// </summary>
    public ContextCsp(
      Dictionary<(Guid, int), IVariable<(Member, MemberSegment), Vector3d>> normalVariables,
      Dictionary<Guid, IVariable<Member, IMemberType>> memberTypeVariables,
      Dictionary<Guid, IVariable<Member, XJustification>> xJustificationVariables,
      Dictionary<Guid, IVariable<Member, YJustification>> yJustificationVariables,
      Dictionary<Guid, IVariable<Connection, IConnectionType>> connectionTypeVariables)
    {
      this.NormalVariables = normalVariables;
      this.MemberTypeVariables = memberTypeVariables;
      this.XJustificationVariables = xJustificationVariables;
      this.YJustificationVariables = yJustificationVariables;
      this.ConnectionTypeVariables = connectionTypeVariables;
    }

    public ContextCsp()
    {
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key before AddVariable runs, so a rejected variable
    /// never reaches the base problem. Adding the same pair twice therefore fails without leaving a
    /// half-registered variable.
    /// </summary>
    public void AddNormalVariable(
      Guid memberId,
      int segmentIndex,
      IVariable<(Member, MemberSegment), Vector3d> variable)
    {
      this.NormalVariables.Add((memberId, segmentIndex), variable);
      this.AddVariable(variable);
    }

    public void AddMemberTypeVariable(Guid memberId, IVariable<Member, IMemberType> variable)
    {
      this.MemberTypeVariables.Add(memberId, variable);
      this.AddVariable(variable);
    }

    /// <summary>
    /// Same pattern as AddMemberTypeVariable: index the variable by member id, then register it
    /// with the base problem.
    /// </summary>
    public void AddXJustificationeVariable(Guid memberId, IVariable<Member, XJustification> variable)
    {
      this.XJustificationVariables.Add(memberId, variable);
      this.AddVariable(variable);
    }

    public void AddYJustificationeVariable(Guid memberId, IVariable<Member, YJustification> variable)
    {
      this.YJustificationVariables.Add(memberId, variable);
      this.AddVariable(variable);
    }

    /// <summary>
    /// The key is the connection's id.
    /// </summary>
    public void AddConnectionTypeVariable(Guid connectionId, IVariable<Connection, IConnectionType> variable)
    {
      // Indexing comes first, so a duplicate connection id throws before the variable is
      // registered.
      this.ConnectionTypeVariables.Add(connectionId, variable);
      this.AddVariable(variable);
    }
  }
}
