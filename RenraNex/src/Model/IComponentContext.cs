/*
 * Holds members, connections and assemblies in tables and holds member and connection types in
 * lists. It offers generic lookups of a component table or type list by type, with methods to add
 * components and component types.
 */
using STUDIO.Core.DataStructures;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using System.Collections.Generic;
using Connection = RenraNex.Connections.Connection;

namespace RenraNex.Model
{
    public interface IComponentContext
    {
        Table<Member> Members { get; }
        Table<Connection> Connections { get; }
        Table<Assemblies.IAssembly> Assemblies { get; }
        List<IMemberType> MemberTypes { get; }
        List<Connections.IConnectionType> ConnectionTypes { get; }

        Table<T> GetComponentTable<T>() where T : Identifiable;
        List<T> GetComponentTypeList<T>() where T : Identifiable;

        void AddComponent(IComponent component);
        void AddComponentType(IComponentType type);
    }
}
