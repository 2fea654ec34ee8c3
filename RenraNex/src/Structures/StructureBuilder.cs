/*
 * Collects members, connections, member types, connection types and assemblies by ID, keeps the
 * cross-references between them consistent as each one arrives, and then builds a Structure in a
 * single pass. Items may be added in any order. A new connection records its ID on members already
 * present, and a new member picks up connections and assemblies already present. Building fills in
 * default types from the active project when none were given and generates connections when there
 * are none. It drops connections that name unknown members, with a warning, then constructs and
 * solves the structure. Assemblies are attached only if the solve succeeds. Reset clears all
 * gathered state, and the constructor calls it.
 */
using RenraNex.Assemblies;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Algorithms.Csp.State;
using RenraNex.Connections;
using RenraNex.Connections.ConnectionGenerators;
using RenraNex.Model.Solver;
using RenraNex.Projects;
using STUDIO.Core.Definitions;
using STUDIO.Core.DataStructures;

namespace RenraNex.Structures
{
    public class StructureBuilder : IStructureBuilder
    {
        #region Properties

        /// <summary>
        /// Both tolerances are copied from the active project on every Reset, so the builder needs
        /// an active project from the moment it is constructed.
        /// </summary>
        public double DistanceTolerance { get; set; }
        public double AngularTolerance { get; set; }
        /// <summary>
        /// CreateStructure generates assemblies only while this is non-null, so setting it to null
        /// turns automatic assembly generation off.
        /// </summary>
        public IAssemblyGenerator AssemblyGenerator { get; set; } = new NormalInPlane_FrameGenerator();
        #endregion

        #region Fields

        /// <summary>
        /// Holds the most recently built structure. Both GetStructure overloads return it.
        /// </summary>
        private Structure _structure = new Structure();

        private string _name = "Structure";

        private Dictionary<Guid, Member> _members = new Dictionary<Guid, Member>();

        private Dictionary<Guid, Connection> _connections = new Dictionary<Guid, Connection>();

        private Dictionary<Guid, IConnectionType> _connectionTypes = new Dictionary<Guid, IConnectionType>();

        private Dictionary<Guid, IMemberType> _memberTypes = new Dictionary<Guid, IMemberType>();

        private Dictionary<Guid, IAssembly> _assemblies = new Dictionary<Guid, IAssembly>();

        public List<string> Warnings { get; private set; } = new List<string>();

        #endregion

        #region Constructors

        public StructureBuilder()
        {
            Reset();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces every dictionary and the warning list, and restores the default name, so one
        /// builder can be reused for an unrelated structure.
        /// </summary>
        public void Reset()
        {
            _structure = new Structure();
            _name = "Structure";

            _members = new Dictionary<Guid, Member>();
            _connections = new Dictionary<Guid, Connection>();
            _connectionTypes = new Dictionary<Guid, IConnectionType>();
            _memberTypes = new Dictionary<Guid, IMemberType>();
            _assemblies = new Dictionary<Guid, IAssembly>();

            DistanceTolerance = RenraNexProject.ActiveProject.DistanceTolerance;
            AngularTolerance = RenraNexProject.ActiveProject.AngularTolerance;

            Warnings = new List<string>();
        }

        public void SetStructureName(string name) => _name = name;

        public void AddConnections(params Connection[] connections)
        {
            foreach (var connection in connections)
            {
                AddConnection(connection);
            }
        }

        public void AddConnections(IEnumerable<Connection> connections)
        {
            foreach (var connection in connections)
            {
                AddConnection(connection);
            }
        }

        public void AddConnection(Connection connection)
        {
            // A repeated connection ID throws before anything is recorded, so a rejected
            // connection leaves the builder unchanged.
            if (_connections.ContainsKey(connection.Id))
            {
                throw new InvalidOperationException(
                    "Attempted to add a connection with an ID that already exists in this context.");
            }

            _connections.Add(connection.Id, connection);

            // Only members added earlier are linked here. Members added later pick this connection
            // up in AddMember's scan of _connections.
            foreach (Guid id in connection.MemberIds)
            {
                if (_members.ContainsKey(id))
                {
                    _members[id].ConnectionIds.Add(connection.Id);
                }
            }

            // Guid.Empty means the connection has no type. The ContainsKey guard is needed because
            // AddConnectionType uses Dictionary.Add, which throws on a duplicate key.
            if (connection.ConnectionTypeId != Guid.Empty &&
                !_connectionTypes.ContainsKey(connection.ConnectionTypeId))
            {
                AddConnectionType(connection.ConnectionType);
            }
        }

        public void AddConnectionTypes(IEnumerable<IConnectionType> connectionTypes)
        {
            foreach (var connectionType in connectionTypes)
            {
                AddConnectionType(connectionType);
            }
        }

        /// <summary>
        /// Registers the type with the active project before recording it locally. Adding the same
        /// type ID twice throws ArgumentException from Dictionary.Add.
        /// </summary>
        public void AddConnectionType(IConnectionType connectionType)
        {
            RenraNexProject.ActiveProject.AddAsset(connectionType);
            _connectionTypes.Add(connectionType.Id, connectionType);
        }

        public void AddMembers(IEnumerable<Member> members)
        {
            foreach (var member in members)
            {
                AddMember(member);
            }
        }

        public void AddMember(Member member)
        {
            if (_members.ContainsKey(member.Id))
            {
                throw new InvalidOperationException(
                    $"Attempted to add a member with an ID ({member.Id}) that already exists in this context.");
            }

            // Only connections already in the builder are checked, and each must list this member
            // back. IDs of connections not yet added are accepted without checking.
            foreach (var id in member.ConnectionIds)
            {
                if (_connections.TryGetValue(id, out var conn))
                {
                    if (!conn.MemberIds.Contains(member.Id))
                    {
                        throw new InvalidOperationException(
                            $"Attempted to add a member (ID: {member.Id}) with a reference to a connection that does not include the member.");
                    }

                    continue;
                }
            }

            foreach (var connection in _connections.Values)
            {
                if (connection.MemberIds.Contains(member.Id))
                {
                    member.ConnectionIds.Add(connection.Id);
                }
            }

            // If several assemblies list this member, the last one enumerated sets its AssemblyId.
            foreach (var assembly in _assemblies.Values)
            {
                if (assembly.MemberIds.Contains(member.Id))
                {
                    member.AssemblyId = assembly.Id;
                }
            }

            // The member's type is registered automatically. Because a duplicate type is ignored,
            // many members can share one type.
            if (member.MemberType != null)
            {
                AddMemberType(member.MemberType);
            }

            // The member is stored only after validation, so a member rejected by the
            // back-reference check is not kept.
            _members.Add(member.Id, member);
        }

        public void AddMemberTypes(IEnumerable<IMemberType> memberTypes)
        {
            foreach (var memberType in memberTypes)
            {
                AddMemberType(memberType);
            }
        }

        public void AddMemberType(IMemberType memberType)
        {
            // Returning early makes repeated registration of the same type harmless, unlike
            // AddConnectionType.
            if (_memberTypes.ContainsKey(memberType.Id))
            {
                return;
            }

            RenraNexProject.ActiveProject.AddAsset(memberType);
            _memberTypes.Add(memberType.Id, memberType);
        }

        public void AddAssemblies(IEnumerable<IAssembly> assemblies)
        {
            foreach (var assembly in assemblies)
            {
                AddAssembly(assembly);
            }
        }

        private void AddAssembly(IAssembly assembly)
        {
            // A repeated assembly ID throws before the assembly is stored or any member is
            // changed.
            if (_assemblies.ContainsKey(assembly.Id))
            {
                throw new InvalidOperationException(
                    $"Attempted to add an assembly with an ID ({assembly.Id}) that already exists in this context.");
            }

            _assemblies.Add(assembly.Id, assembly);

            // Only members already present get their AssemblyId set here. Members added later are
            // handled by AddMember's scan of _assemblies.
            foreach (Guid id in assembly.MemberIds)
            {
                if (_members.ContainsKey(id))
                {
                    _members[id].AssemblyId = assembly.Id;
                }
            }
        }

        public Structure GetStructure()
        {
            // A null recorder is passed on to the solver, meaning this overload records no solver
            // states.
            SolverStateRecorder stateRecorder = null;
            CreateStructure(ref stateRecorder);

            return _structure;
        }

        public Structure GetStructure(out SolverStateRecorder stateRecorder)
        {
            // A fresh recorder is created for each call and handed back to the caller, filled by
            // the solve in CreateStructure.
            stateRecorder = new SolverStateRecorder();
            CreateStructure(ref stateRecorder);

            return _structure;
        }

        private void CreateStructure(ref SolverStateRecorder stateRecorder)
        {
            // Member types registered through AddMember count here. Adding any member that has a
            // type therefore stops the project's default member types from being loaded.
            if (_memberTypes.Count == 0)
            {
                AddMemberTypes(RenraNexProject.ActiveProject.MemberTypes.GetDefaultItems());
            }

            if (_connectionTypes.Count == 0)
            {
                AddConnectionTypes(RenraNexProject.ActiveProject.ConnectionTypes.GetDefaultItems());
            }

            // Connections are generated only when none were supplied. Any supplied connection
            // means no generation at all.
            if (_connections.Count == 0)
            {
                GenerateConnections();
            }

            // Warnings accumulate across calls and are cleared only by Reset, so building twice
            // can record the same warning twice.
            var validConnections = CheckConnections();

            // The builder's own member and connection objects are handed over, not copies. The
            // Structure constructor rebinds their Context and StructureId to the new structure.
            var structure = new Structure(_members.Values, _memberTypes.Keys, _connectionTypes.Keys, validConnections) { Name = _name };
            // The structure is stored before solving, so GetStructure still returns it after a
            // failed solve, just without assemblies.
            _structure = structure;

            if (!ContextSolver.Solve(structure, ref stateRecorder, true))
            {
                return;
            }

            // Assemblies are generated only when none were supplied and a generator is set. The
            // generated ones go through AddAssemblies, which also sets each member's AssemblyId.
            if (!_assemblies.Any() && AssemblyGenerator != null)
            {
                GenerateAssemblies();
            }

            foreach (IAssembly assembly in _assemblies.Values)
            {
                assembly.Parent = structure;
            }
            // Replaces the structure's Assemblies table, so the table created in the constructor
            // is discarded.
            structure.Assemblies = new Table<IAssembly>(_assemblies.Values);
        }

        internal List<Connection> CheckConnections()
        {
            List<Connection> validatedConnections = new List<Connection>();
            foreach (Connection connection in _connections.Values)
            {
                List<Guid> badMemberIds = new List<Guid>();
                // The loop stops at the first unknown ID, so the warning names only that one. For
                // a connection on members A, X and Y where X and Y are unknown, badMemberIds is
                // just [X].
                foreach (Guid memberId in connection.MemberIds)
                {
                    if (!_members.ContainsKey(memberId))
                    {
                        badMemberIds.Add(memberId);
                        break;
                    }
                }

                if (badMemberIds.Any())
                {
                    string warning = $"Connection with ID '{connection.Id}' was thrown out because it includes member(s) that do not exist in this context. " + $"Member IDs: {string.Join(", ", badMemberIds)}.";
                    Warnings.Add(warning);
                    continue;
                }

                validatedConnections.Add(connection);
            }

            return validatedConnections;
        }

        public void GenerateConnections()
        {
            var generator = new ConnectionGenerator(_connectionTypes.Values, _memberTypes.Values);
            var connections = generator.GenerateConnections(_members.Values);

            // AddConnections throws if a generated connection reuses an ID already in the builder.
            AddConnections(connections);

            //Reset all conns to the ID lists
            foreach (Member member in _members.Values)
            {
                // All member connection lists are cleared and rebuilt from _connections. This
                // drops IDs of connections the builder does not hold and removes repeats left by
                // earlier add calls.
                member.ConnectionIds.Clear();
            }

            //Add the connections to the member lists
            foreach (Connection conn in _connections.Values)
            {
                foreach (Guid id in conn.MemberIds)
                {
                    if (_members.TryGetValue(id, out Member member))
                    {
                        member.ConnectionIds.Add(conn.Id);
                    }
                }
            }
        }

        public void GenerateAssemblies()
        {
            NormalInPlane_FrameGenerator generator = new NormalInPlane_FrameGenerator();
            var assemblies = generator.GenerateAssemblies(_members.Values);

            AddAssemblies(assemblies);
        }

        #endregion
    }
}
