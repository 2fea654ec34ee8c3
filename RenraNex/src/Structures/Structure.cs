/*
 * Gathers members, connections and assemblies into ID-keyed tables, along with the member-type and
 * connection-type IDs they use, and acts as the context those components point back to. The type
 * ID lists are what is stored. The ConnectionTypes and MemberTypes properties resolve them against
 * the active project's registries on every read. The populating constructor and Duplicate both
 * point each member and connection at the structure that now owns it. Transform and Scale pass the
 * same operation on to every member, connection and assembly, and Regenerate hands the whole
 * structure to the context solver.
 */
using RenraNex.Assemblies;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Geometry;
using STUDIO.Core.Numerical;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Core.Visualization;
using STUDIO.Core.Definitions;
using System.Text.Json.Serialization;
using RenraNex.Serialization;
using RenraNex.Connections;
using RenraNex.Model.Solver;
using RenraNex.Model;
using RenraNex.Projects;

namespace RenraNex.Structures
{
    [Serializable]
    [JsonConverter(typeof(StructureConverter))]
    public class Structure : Assembly<Structure>, IComponentContext
    {
        #region IComponent

        /// <summary>
        /// A structure is its own root, so Parent returns itself and any attempt to give it another
        /// parent throws.
        /// </summary>
        public override Structure Parent { get => this; set => throw new NotImplementedException(); }

        /// <summary>
        /// Member IDs are not stored separately. They are rebuilt from the Members table on each
        /// read, and the setter throws, so the only way to change them is through Members.
        /// </summary>
        public override List<Guid> MemberIds
        {
            get => Members.Select(m => m.Id).ToList();
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a new list on every read by looking each stored ID up in the active project's
        /// connection types, so the result depends on which project is active when it is called.
        /// </summary>
        public List<IConnectionType> ConnectionTypes => ConnectionTypeIds
                                                        .Select(
                                                            Id => RenraNexProject.ActiveProject.ConnectionTypes[Id])
                                                        .ToList();

        /// <summary>
        /// Same lookup as ConnectionTypes, but for member types. Each read returns a fresh list, so
        /// adding to it does not change MemberTypeIds.
        /// </summary>
        public List<IMemberType> MemberTypes => MemberTypeIds
                                                .Select(Id => RenraNexProject.ActiveProject.MemberTypes[Id])
                                                .ToList();

        #endregion
        #region Attributes

        public Table<Member> Members { get; set; } = new Table<Member>();

        public Table<Connection> Connections { get; set; } = new Table<Connection>();

        public Table<IAssembly> Assemblies { get; set; } = new Table<IAssembly>();

        public List<Guid> ConnectionTypeIds { get; set; } = new List<Guid>();

        public List<Guid> MemberTypeIds { get; set; } = new List<Guid>();

        #endregion
        #region Constructors

        public Structure() { }

        public Structure(IEnumerable<Member> members,
                         IEnumerable<Guid> memberTypeIds,
                         IEnumerable<Guid> connectionTypeIds,
                         IEnumerable<Connection> connections)
        {
            #region Member

            // A new ID is generated here, so every member and connection below is stamped with a
            // StructureId that belongs to this instance only.
            Id = Guid.NewGuid();
            Color = ColorGenerator.GlobalGenerator.Next();

            var memberTable = new Table<Member>();
            foreach (Member member in members)
            {
                memberTable.Add(member);
            }

            Members = memberTable;

            // The table is filled first and then walked, so the members passed in are rebound:
            // Context and StructureId now refer to this structure rather than to wherever they
            // came from.
            foreach (Member member in Members)
            {
                member.Context = this;
                member.StructureId = this.Id;
            }

            var connectionTable = new Table<Connection>();
            foreach (Connection connection in connections)
            {
                connectionTable.Add(connection);
            }

            Connections = connectionTable;

            foreach (Connection connection in Connections)
            {
                connection.Context = this;
                connection.StructureId = this.Id;
            }

            // ToList takes a snapshot. A live view such as a dictionary's Keys can later change
            // without affecting this structure.
            MemberTypeIds = memberTypeIds.ToList();
            ConnectionTypeIds = connectionTypeIds.ToList();

            #endregion
        }

        #endregion
        #region Methods

        /// <summary>
        /// Members, connections and assemblies are deep-duplicated through their own Duplicate
        /// methods, and the type ID lists are copied. The copy keeps the original's Id, so both
        /// instances share one identity.
        /// </summary>
        public override Structure Duplicate()
        {
            Table<Member> members = new Table<Member>(Members.Select(m => m.Duplicate()));
            Table<Connection> conns = new Table<Connection>(Connections.Select(c => c.Duplicate()));
            Table<IAssembly> assemblies = new Table<IAssembly>(Assemblies.Select(a => a.Duplicate()));
            Structure structure = new Structure()
            {
                Id = Id,
                Name = Name,
                Color = Color,
                Attributes = Attributes.Duplicate(),
                Members = members,
                Connections = conns,
                Assemblies = assemblies,
                MemberTypeIds = MemberTypeIds.ToList(),
                ConnectionTypeIds = ConnectionTypeIds.ToList()
            };

            // Each duplicated component still points at the original's context, so it is
            // re-pointed at the copy. Without this, solving the copy would act on the original.
            foreach (Member member in members)
            {
                member.Context = structure;
            }

            foreach (Connection connection in conns)
            {
                connection.Context = structure;
            }

            foreach (var assembly in assemblies)
            {
                assembly.Parent = structure;
            }

            return structure;
        }

        public override void Transform(Transform transform)
        {
            foreach (Member member in Members)
            {
                member.Transform(transform);
            }

            foreach (var connection in Connections)
            {
                connection.Transform(transform);
            }

            foreach (var assembly in Assemblies)
            {
                assembly.Transform(transform);
            }
        }

        public override void Scale(double factor)
        {
            foreach (Member member in Members)
            {
                member.Scale(factor);
            }

            foreach (var connection in Connections)
            {
                connection.Scale(factor);
            }

            foreach (var assembly in Assemblies)
            {
                assembly.Scale(factor);
            }
        }

        /// <summary>
        /// A member can be added only if the Members table does not already contain it.
        /// </summary>
        public override bool CanAdd(Member member) => !Members.Contains(member);

        public bool Regenerate()
        {
            // Returns whatever the context solver reports for this structure.
            return ContextSolver.Solve(this);
        }

        public void AddComponent(IComponent component)
        {
            // StructureId is stamped before the type check, so a component of an unsupported type
            // keeps this ID even though the call then throws. Unlike the constructor, this method
            // does not set Context.
            component.StructureId = Id;

            if (component is Member member)
            {
                Members.Add(member);
            }
            else if (component is Connection connection)
            {
                Connections.Add(connection);
            }
            else
            {
                throw new ArgumentException("Component type " + component.GetType().Name + " is not supported.");
            }
        }

        /// <summary>
        /// The duplicate check compares against the resolved MemberTypes or ConnectionTypes lists,
        /// which are looked up in the active project. The type's ID is appended only when no equal
        /// resolved type is already present.
        /// </summary>
        void IComponentContext.AddComponentType(IComponentType type)
        {
            if (type is IMemberType memberType)
            {
                if (!MemberTypes.Contains(memberType))
                    MemberTypeIds.Add(memberType.Id);
            }
            else if (type is IConnectionType connectionType)
            {
                if (!ConnectionTypes.Contains(connectionType))
                    ConnectionTypeIds.Add(connectionType.Id);
            }
            else
            {
                throw new ArgumentException("Component type " + type.GetType().Name + " is not supported.");
            }
        }

        public Table<T> GetComponentTable<T>() where T : Identifiable
        {
            // Uses reflection to find the first public property whose type can be assigned to
            // Table<T>. For example, T = Member finds Members and T = IAssembly finds Assemblies.
            // If nothing matches, prop is null and the method returns null.
            var prop = GetType().GetProperties().Where(p => typeof(Table<T>).IsAssignableFrom(p.PropertyType)).FirstOrDefault();
            return prop?.GetValue(this) as Table<T>;
        }

        public List<T> GetComponentTypeList<T>() where T : Identifiable
        {
            // Matches the first public property assignable to List<T>. For component types, the
            // matching properties are the computed MemberTypes and ConnectionTypes, so the caller
            // gets a freshly built list, not stored state.
            var prop = GetType().GetProperties().Where(p => typeof(List<T>).IsAssignableFrom(p.PropertyType)).FirstOrDefault();
            return prop?.GetValue(this) as List<T>;
        }

        #endregion
    }
}
