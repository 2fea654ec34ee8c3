/*
 * Holds the components of one model, its members and connections, together with the assemblies and
 * the member and connection types that may be assigned to them. Members and connections live in
 * Table collections, and the available types live in plain lists. AddComponent and
 * AddComponentType route a value to the matching collection by its runtime interface. The two
 * generic getters find a collection by reflection from its element type instead of naming the
 * property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RenraNex.Assemblies;
using RenraNex.Members;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Connections;

namespace RenraNex.Model
{
  public class ComponentContext : IComponentContext
  {
    public Table<Member> Members { get; } = new Table<Member>();

    public Table<Connection> Connections { get; } = new Table<Connection>();

    public Table<IAssembly> Assemblies { get; } = new Table<IAssembly>();

    public List<IMemberType> MemberTypes { get; } = new List<IMemberType>();

    public List<IConnectionType> ConnectionTypes { get; } = new List<IConnectionType>();

    public ComponentContext()
    {
    }

    /// <summary>
    /// Copies both sequences into new lists, so later changes to the caller's collections do not
    /// reach this context; a null sequence makes the List constructor throw.
    /// </summary>
    public ComponentContext(IEnumerable<IMemberType> memberTypes, IEnumerable<IConnectionType> connectionTypes)
    {
      this.MemberTypes = new List<IMemberType>(memberTypes);
      this.ConnectionTypes = new List<IConnectionType>(connectionTypes);
    }

    /// <summary>
    /// A Member goes to Members and a Connection goes to Connections; any other IComponent raises
    /// ArgumentException.
    /// </summary>
    public void AddComponent(IComponent component)
    {
      if (component is Member member)
      {
        this.Members.Add(member);
      }
      else
      {
        if (!(component is Connection connection))
          throw new ArgumentException("Component type " + component.GetType().Name + " is not supported.");
        this.Connections.Add(connection);
      }
    }

    /// <summary>
    /// A member type is added only when it is not already listed. A member type that is already
    /// present falls to the else branch and raises ArgumentException unless it is also a connection
    /// type not yet in ConnectionTypes; a connection type that is already listed throws as well.
    /// </summary>
    public void AddComponentType(IComponentType type)
    {
      if (type is IMemberType memberType && !this.MemberTypes.Contains(memberType))
      {
        this.MemberTypes.Add(memberType);
      }
      else
      {
        if (!(type is IConnectionType connectionType) || this.ConnectionTypes.Contains(connectionType))
          throw new ArgumentException("Component type " + type.GetType().Name + " is not supported.");
        this.ConnectionTypes.Add(connectionType);
      }
    }

    /// <summary>
    /// Scans the public properties of the runtime type and returns the first one whose type is
    /// assignable to Table&lt;T&gt;, for example Members when T is Member; it returns null when no
    /// property matches.
    /// </summary>
    public Table<T> GetComponentTable<T>() where T : Identifiable
    {
      return this.GetType().GetProperties().Where<PropertyInfo>(p => typeof (Table<T>).IsAssignableFrom(p.PropertyType)).FirstOrDefault()?.GetValue(this) as Table<T>;
    }

    public List<T> GetComponentTypeList<T>() where T : Identifiable
    {
      // Works like GetComponentTable but over lists, for example MemberTypes when T is
      // IMemberType; null when nothing matches.
      return this.GetType().GetProperties().Where<PropertyInfo>(p => typeof (List<T>).IsAssignableFrom(p.PropertyType)).FirstOrDefault()?.GetValue(this) as List<T>;
    }
  }
}
