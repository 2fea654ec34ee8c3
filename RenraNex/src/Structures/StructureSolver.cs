using STUDIO.Core.Geometry;
using RenraNex.Connections;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Structures
{
    /// <summary>
    /// A class that can solve given structures.
    /// </summary>
    public class StructureSolver
    {
        private Structure _structure;

        private Dictionary<Guid, Triple> _preSolveNormals = new Dictionary<Guid, Triple>();
        private Dictionary<Guid, IMemberType> _preSolveMemberTypes = new Dictionary<Guid, IMemberType>();
        private Dictionary<Guid, ConnectionType> _preSolveConnectionTypes = new Dictionary<Guid, ConnectionType>();

        private Dictionary<Guid, Variable<Triple>> _normalVariables = new Dictionary<Guid, Variable<Triple>>();
        private Dictionary<Guid, Variable<IMemberType>> _memberTypeVariables = new Dictionary<Guid, Variable<IMemberType>>();
        private Dictionary<Guid, Variable<ConnectionType>> _connectionTypeVariables = new Dictionary<Guid, Variable<ConnectionType>>();

        /// <summary>
        /// Initializes the solver.
        /// </summary>
        public StructureSolver(Structure structure)
        {
            _structure = structure;

            foreach (var member in _structure.Members)
            {
                _preSolveNormals.Add(member.Id, member.Normal);
                _preSolveMemberTypes.Add(member.Id, member.MemberType);

                _normalVariables.Add(member.Id, new Variable<Triple>(member, "Normal"));
                _memberTypeVariables.Add(member.Id, new Variable<IMemberType>(member, "MemberType"));

                // Nulling these marks every member as unvisited; Solve treats a null Normal as
                // "still to visit", so this must happen after the originals are saved above.
                member.Normal = null;
                member.MemberType = null;
            }

            foreach (var connection in _structure.Connections)
            {
                _preSolveConnectionTypes.Add(connection.Id, connection.ConnectionType);

                _connectionTypeVariables.Add(connection.Id, new Variable<ConnectionType>(connection, "ConnectionType"));

                // A null ConnectionType is how the search tells an unassigned connection from one
                // already chosen.
                connection.ConnectionType = null;
            }
        }

        /// <summary>
        /// Solves the system
        /// </summary>
        ///
        /// <param name="startingMemberId">Id of the first member to visit, optional.</param>
        public bool Solve(Guid startingMemberId)
        {
            // generate the initial domains of each variable
            GenerateInitialDomains();

            // get a list of all unvisited members
            var unvisitedMembers = _structure.Members
                .Where(m => m.Normal == null)
                .ToList();

            // if the list is not empty, and the last solution cycle was successful...
            bool solutionFound = unvisitedMembers.Count() > 0;

            // figure out which member to visit
            Member nextMemberToVisit = null;
            // The starting id is honoured only if that member is still unvisited; otherwise the
            // loop falls back to the first unvisited member.
            if (unvisitedMembers.Any(m => m.Id == startingMemberId))
                nextMemberToVisit = _structure.Members[startingMemberId];

            // Each visit can assign many members through their connections, so the unvisited list
            // is rebuilt after every pass rather than walked once.
            while (unvisitedMembers.Count() > 0 && solutionFound)
            {
                if (nextMemberToVisit != null)
                {
                    // visit the chosen member
                    solutionFound = Member_Visit(nextMemberToVisit);

                    // reset to null
                    nextMemberToVisit = null;
                }
                else
                {
                    // visit the first member in that list
                    solutionFound = solutionFound && Member_Visit(unvisitedMembers.First());
                }

                // get a list of all unvisited members
                unvisitedMembers = _structure.Members
                    .Where(m => m.Normal == null)
                    .ToList();
            }

            // This is also false when there were no unvisited members to begin with, and in that
            // case the preset values are written back.
            if(!solutionFound)
            {
                // couldnt find a solution,
                // so reset all the changed values back to their original value
                ReinstateOriginalValues();
            }
            else
            {
                // solution successful!!!

                // clean up the variables
                foreach (var member in _structure.Members)
                    Member_CleanUpVariable(member);

                // Connection_CleanUpVariable reads ConnectionType.Id, so this runs only on
                // success, when every connection has a type.
                foreach (var connection in _structure.Connections)
                    Connection_CleanUpVariable(connection);

                // Axes are set before operations because operation locations are measured along
                // the adjusted axis.
                ComputeMemberAxes();

                // go through connections that are available on members
                // and apply them on the members as operations
                ComputeConnectionOperations();

                // This runs after connection operations so member types see the final
                // ConnectionOperations list.
                ComputeMemberOperations();

            }

            return solutionFound;
        }

        /// <summary>
        /// Reinstates the original values for all connections and members.
        /// </summary>
        private void ReinstateOriginalValues()
        {
            foreach (var member in _structure.Members)
            {
                member.Normal = _preSolveNormals[member.Id];
                member.MemberType = _preSolveMemberTypes[member.Id];
            }

            foreach (var connection in _structure.Connections)
            {
                connection.ConnectionType = _preSolveConnectionTypes[connection.Id];
            }
        }

        /// <summary>
        /// Resets all variables.
        /// </summary>
        private void GenerateInitialDomains()
        {
            // reset the variables
            foreach (var connection in _connectionTypeVariables.Values)
                connection.ResetVariable();

            foreach (var connection in _memberTypeVariables.Values)
                connection.ResetVariable();

            foreach (var member in _normalVariables.Values)
                member.ResetVariable();

            foreach (var connection in _structure.Connections)
                Connection_CreateInitialDomain(connection, _structure.ConnectionTypes);

            // Connection domains are built first; member domains are derived from the connection
            // domains that now exist.
            foreach (var member in _structure.Members)
                Member_CreateInitialDomains(member);
        }

        /// <summary>
        /// creates a list of operations on connections
        /// </summary>
        private void ComputeConnectionOperations()
        {
            foreach (var connection in _structure.Connections)
            {
                connection.ComputeMemberOperations();
            }

            foreach (var member in _structure.Members)
            {
                Member_UpdateConnectionOperations(member);
            }
        }

        private void ComputeMemberAxes()
        {
            foreach (var member in _structure.Members)
            {
                Member_ComputeMemberAxis(member);
            }
        }

        private void ComputeMemberOperations()
        {
            foreach (var member in _structure.Members)
            {
                Member_ComputeMemberOperations(member);
            }
        }

        #region Members

        /// <summary>
        /// (Re)Creates the variables that this member needs.
        /// </summary>
        /// <param name="member"></param>
        private void Member_CreateInitialDomains(Member member)
        {
            List<IMemberType> initialMemberTypeDomain = Member_GetInitialMemberTypeDomain(member);
            List<Triple> initialNormalDomain = Member_GetInitialNormalDomain(member);

            // in case there's a pre-set member type, move that member type to
            // the front of the initial domain.
            var preSolveMemberType = _preSolveMemberTypes[member.Id];
            if (preSolveMemberType != null)
            {
                int index = initialMemberTypeDomain.IndexOf(preSolveMemberType);
                // IndexOf matches by equality, so a preset type that is not in the computed domain
                // is left out rather than added.
                if (index != -1)
                {
                    initialMemberTypeDomain.RemoveAt(index);
                    initialMemberTypeDomain.Insert(0, preSolveMemberType);
                }
            }

            // in case there's a pre-set normal, move that normal to
            // the front of the initial domain.
            var preSolveNormal = _preSolveNormals[member.Id];
            if(preSolveNormal != null)
            {
                // Sorting by negative dot product puts the normal most aligned with the preset one
                // first, e.g. dots 1.0, 0.0 and -1.0 sort as -1, 0, 1, so the matching normal
                // comes first and the opposite one comes last.
                initialNormalDomain = initialNormalDomain.OrderBy(n => -1.0 * n.Dot(preSolveNormal)).ToList();
            }

            _memberTypeVariables[member.Id].PushNewState(
                    initialMemberTypeDomain, VariableState.Unvisited);
            _normalVariables[member.Id].PushNewState(
                initialNormalDomain, VariableState.Unvisited);
        }

        private List<IMemberType> Member_GetInitialMemberTypeDomain(Member member)
        {
            HashSet<IMemberType> domain;

            // handle members that have zero connections by returning all the member types.
            if (member.ConnectionIds.Count < 1)
            {
                IMemberType preSolveMemberType = _preSolveMemberTypes[member.Id];
                if(preSolveMemberType != null)
                {
                    return new List<IMemberType> { preSolveMemberType };
                }

                return _structure.MemberTypes;
            }

            domain = new HashSet<IMemberType>();

            // get the union of all connection types
            foreach (var connection in member.Connections)
            {
                domain.UnionWith(Connection_GetValidMemberTypesFor(connection, member));
            }

            return domain.ToList();
        }

        private List<Triple> Member_GetInitialNormalDomain(Member member)
        {

            // A member with no connections gets only its preset normal, projected onto the plane
            // perpendicular to the axis midpoint direction, or no candidate at all. An empty
            // domain makes its visit fail.
            if (member.ConnectionIds.Count < 1)
            {
                var list = new List<Triple>();
                Triple preSolveNormal = _preSolveNormals[member.Id];
                if (preSolveNormal != null)
                {
                    Triple preSolveNormalOnPlane = 
                        new Plane(Triple.Origin, member.AnalyticalAxis.DirectionAtParameter(0.5))
                        .ProjectPoint(preSolveNormal).Normalized();

                    list.Add(preSolveNormalOnPlane);
                }

                return list;
            }

            var domains = new List<List<Triple>>();

            // get the union of all connection normal domains
            foreach (var connection in member.Connections)
            {
                var normals = Connection_GetValidNormalsFor(connection, member);
                if (normals != null)
                    domains.Add(normals);
            }

            if (domains.Count < 1)
                return new List<Triple>();

            // A HashSet dedupes by Triple equality, so this is the union of normals over all
            // connections.
            return new HashSet<Triple>(domains.SelectMany(x => x)).ToList();
        }

        private bool Member_Visit(Member member)
        {
            return Member_Visit_Type(member);
        }

        private bool Member_Visit_Type(Member member)
        {
            // The domain is copied before narrowing so the variable's stored domain stays intact
            // for backtracking.
            var domain = new HashSet<IMemberType>(_memberTypeVariables[member.Id].CurrentDomain);

            // Only connections whose type is already fixed constrain the choice; open ones are
            // settled later in the search.
            foreach (var connection in member.Connections.Where(c => c.ConnectionType != null))
            {
                domain.IntersectWith(Connection_GetValidMemberTypesFor(connection, member));
            }

            _memberTypeVariables[member.Id].PushNewState(domain, VariableState.Assigned);

            member.MemberType = domain.FirstOrDefault();
            while (_memberTypeVariables[member.Id].CurrentDomain.Count > 0)
            {
                member.MemberType = _memberTypeVariables[member.Id].CurrentValue;

                bool solutionFound = Member_Visit_Normal(member);

                // Registering the normal variable as downstream lets the type variable reset it
                // when it backtracks.
                _memberTypeVariables[member.Id].AddDownstreamVariable(_normalVariables[member.Id]);

                // Depth-first backtracking: a failed value is dropped and the next candidate is
                // tried until the domain is empty.
                if (!solutionFound)
                    _memberTypeVariables[member.Id].RemoveCurrentValue();
                else
                    return true;
            }

            // Resetting to null marks the member unvisited again so a caller higher up can retry
            // it.
            member.MemberType = null;
            return false;
        }

        private bool Member_Visit_Normal(Member member)
        {
            // a copy of the current domain
            var domain = new HashSet<Triple>(_normalVariables[member.Id].CurrentDomain);

            foreach (var connection in member.Connections.Where(c => c.ConnectionType != null))
            {
                var normals = Connection_GetValidNormalsFor(connection, member);

                // A null list from a connection type means no constraint here, not an empty set.
                if (normals != null)
                    domain.IntersectWith(normals);
            }

            _normalVariables[member.Id].PushNewState(domain, VariableState.Assigned);

            member.Normal = domain.FirstOrDefault();
            while (_normalVariables[member.Id].CurrentDomain.Count > 0)
            {
                member.Normal = _normalVariables[member.Id].CurrentValue;

                bool solutionFound = true;
                foreach (var connection in member.Connections)
                {
                    // Connections that already have a type are skipped; each remaining one is
                    // resolved recursively, and this may visit other members too.
                    if (connection.ConnectionType == null)
                    {
                        solutionFound = Connection_Visit(connection);

                        _normalVariables[member.Id].AddDownstreamVariable(_connectionTypeVariables[connection.Id]);

                        if (!solutionFound)
                        {
                            _normalVariables[member.Id].RemoveCurrentValue();
                            break;
                        }
                    }
                }

                if (solutionFound)
                    return true;
            }

            member.Normal = null;
            return false;
        }

        private void Member_CleanUpVariable(Member member)
        {
            _memberTypeVariables[member.Id].PurgeHistory();
            _normalVariables[member.Id].PurgeHistory();
        }

        /// <summary>
        /// Uses the solved MemberType and ConnectionType, so every connection of the member must
        /// have a type when this is called.
        /// </summary>
        internal static void Member_ComputeMemberAxis(Member member)
        {
            // deterministically project all members onto their stud planes
            if (member.MemberType != null)
            {
                member.MemberType.AdjustMemberAxis(member);
            }

            // adjust the axis based on what connection types
            // want to modify the axis
            // create a COPY of the axis
            Member_SetAxisStartPoint(member, member.AnalyticalAxis.Start.Duplicate());
            Member_SetAxisEndPoint(member, member.AnalyticalAxis.End.Duplicate());

            var axisStartAdjustments = new List<double>();
            var axisEndAdjustments = new List<double>();

            //go through connections
            foreach (var connection in member.Connections)
            {
                if (connection.ConnectionType.ShouldAdjustAxisPoint(connection, member, true))
                    axisStartAdjustments.Add(connection.ConnectionType.GetAxisAdjustment(connection, member, true));

                if (connection.ConnectionType.ShouldAdjustAxisPoint(connection, member, false))
                    axisEndAdjustments.Add(connection.ConnectionType.GetAxisAdjustment(connection, member, false));
            }

            // adjust axis start point due to connections
            if (axisStartAdjustments.Count > 0)
            {
                var axisStartDirection = member.AnalyticalAxis.DirectionAtParameter(0);
                // Only the largest requested adjustment is applied; the start moves against the
                // start direction, e.g. adjustments 10 and 25 move the start back by 25.
                var axisStartPoint = member.AnalyticalAxis.Start + axisStartDirection * axisStartAdjustments.Max() * -1;

                Member_SetAxisStartPoint(member, axisStartPoint);
            }

            // adjust axis end point due to connections
            if (axisEndAdjustments.Count > 0)
            {
                var axisEndDirection = member.AnalyticalAxis.DirectionAtParameter(1);
                // The end moves along its direction by the largest adjustment, so positive values
                // lengthen the member.
                var axisEndPoint = member.AnalyticalAxis.End + axisEndDirection * axisEndAdjustments.Max();

                Member_SetAxisEndPoint(member, axisEndPoint);
            }
        }

        private void Member_ComputeMemberOperations(Member member)
        {
            member.MemberType.UpdateMemberOperations(member);
        }

        internal static void Member_UpdateConnectionOperations(Member member)
        {
            member.ConnectionOperations = new List<Operations.IOperation>();

            foreach (var connection in member.Connections)
            {
                // Operations outside 0 to Length would fall off the member, so they are dropped.
                var intersections = connection.GetOperationsForMember(member).Where(op => op.Location <= member.Length && op.Location >= 0);

                if (intersections != null)
                    member.ConnectionOperations.AddRange(intersections);
            }
        }

        /// <summary>
        /// Bending the axis can cause the operations to shift, so 
        /// all changes to starting point of the axis needs to call 
        /// this function instead of setting the member axis directly.
        /// </summary>
        private static void Member_SetAxisStartPoint(Member member, Triple newStartPoint)
        {
            ICurve newCurve = new Line(newStartPoint, member.Axis.End);

            if (member.Axis is Polyline)
            {
                var polyline = (member.Axis as Polyline).Duplicate() as Polyline;
                polyline.Start = newStartPoint;
                newCurve = polyline;
            }

            foreach (var op in member.UserOperations)
            {
                // Each user operation is mapped to its 3D point on the old axis, then to the
                // distance along the new curve, so it stays at the same physical spot.
                Triple opPoint = member.Axis.PointAtParameter(op.Location / member.Axis.Length);
                double param = newCurve.ParameterAtPoint(opPoint);
                double newLoc = param * newCurve.Length;

                op.Location = newLoc;
            }

            // The axis is replaced last because the loop above still needs the old axis.
            member.Axis = newCurve;
        }

        /// <summary>
        /// Bending the axis can cause the operations to shift, so 
        /// all changes to ending point of the axis needs to call 
        /// this function instead of setting the member axis directly.
        /// </summary>
        private static void Member_SetAxisEndPoint(Member member, Triple newEndPoint)
        {
            ICurve newCurve = new Line(member.Axis.Start, newEndPoint);

            if (member.Axis is Polyline)
            {
                var polyline = (member.Axis as Polyline).Duplicate() as Polyline;
                polyline.End = newEndPoint;
                newCurve = polyline;
            }

            foreach (var op in member.UserOperations)
            {
                Triple opPoint = member.Axis.PointAtParameter(op.Location / member.Axis.Length);
                double param = newCurve.ParameterAtPoint(opPoint);
                double newLoc = param * newCurve.Length;

                op.Location = newLoc;
            }

            member.Axis = newCurve;
        }

        #endregion

        #region Connections

        /// <summary>
        /// Creates the variables required for this connection. 
        /// Only needs to be done on the first visit to this connection.
        /// </summary>
        private void Connection_CreateInitialDomain(Connection connection, IEnumerable<ConnectionType> connectionTypes)
        {
            // The super list we check things against...

            // if this connection has predefined allowed connection types
            // use those instead of the passed ones.
            if (connection.AllowedConnectionTypes != null && connection.AllowedConnectionTypes.Count > 0)
            {
                // Allowed connection types on the connection replace the structure-wide list; an
                // empty list counts as none set.
                connectionTypes = connection.AllowedConnectionTypes;
            }

            var domain = new List<ConnectionType>();

            // add connection types that are valid for this connection
            foreach (var connectionType in connectionTypes.Where(t => t.IsValidConnectionTypeFor(connection)))
            {
                domain.Add(connectionType);
            }

            // sort the domain by how many valid member candidates there are for 
            // each connection type, in descending order.
            domain = domain.ToList();

            var memberTypesOfMembers = connection.Members
                .Select(m => _preSolveMemberTypes[m.Id])
                .Where(mt => mt != null);

            var connectionTypesToMemberCount = new Dictionary<ConnectionType, int>();
            foreach (var cType in domain)
            {
                // Types compatible with more of the members' preset member types are tried first,
                // which favours keeping the preset values.
                var validMemberTypes = memberTypesOfMembers.Where(m => cType.IsValidConnectionTypeFor(m));
                connectionTypesToMemberCount[cType] = validMemberTypes.Count();
            }

            domain = domain.OrderBy(n => -1 * connectionTypesToMemberCount[n]).ToList();

            _connectionTypeVariables[connection.Id].PushNewState(
                domain, VariableState.Unvisited);
        }

        /// <summary>
        /// Will return a null list if your connection refers to an unvisited ConnectionType
        /// </summary>
        private List<IMemberType> Connection_GetValidMemberTypesFor(Connection connection, Member member)
        {
            // if we're visiting again, don't bother generating
            if (connection.ConnectionType != null)
            {
                return connection.ConnectionType.GetValidMemberTypesFor(connection, member);
            }

            var domain = new HashSet<IMemberType>();

            foreach (var conType in _connectionTypeVariables[connection.Id].CurrentDomain)
            {
                var memberTypes = conType.GetValidMemberTypesFor(connection, member);
                if (memberTypes != null)
                    domain.UnionWith(memberTypes);
            }

            return domain.ToList();
        }

        private List<Triple> Connection_GetValidNormalsFor(Connection connection, Member member)
        {
            // if we're visiting again, don't bother generating
            // we're checking it against a valid normal list
            if (connection.ConnectionType != null)
            {
                return connection.ConnectionType.GetValidNormalsFor(connection, member);
            }

            // LAST RESORT
            if (_connectionTypeVariables[connection.Id].CurrentDomain.Count == 1)
            {
                return _connectionTypeVariables[connection.Id].CurrentDomain[0].GetValidNormalsFor(connection, member);
            }

            var domain = new HashSet<Triple>();

            foreach (var conType in _connectionTypeVariables[connection.Id].CurrentDomain)
            {
                var normals = conType.GetValidNormalsFor(connection, member);
                if (normals != null)
                    domain.UnionWith(normals);
            }

            return domain.ToList();
        }

        private bool Connection_Visit(Connection connection)
        {
            // check connection type first
            // all the other AllConnectionTypes should become invalid
            var domain = _connectionTypeVariables[connection.Id].CurrentDomain
                .Where(t => t.IsValidConnectionTypeFor(connection)).ToList();

            _connectionTypeVariables[connection.Id].PushNewState(
                domain,
                VariableState.Assigned);

            connection.ConnectionType = domain.FirstOrDefault();
            while (_connectionTypeVariables[connection.Id].CurrentDomain.Count > 0)
            {
                connection.ConnectionType = _connectionTypeVariables[connection.Id].CurrentValue;

                bool solutionFound = true;

                // visit all the remaining unvisited members in this connection
                foreach (var member in connection.Members)
                {
                    // Only members not yet visited are recursed into, which ends the recursion
                    // through shared members.
                    if (member.Normal == null)
                    {
                        solutionFound = Member_Visit(member);

                        // attach this variable to this home variable as a child
                        _connectionTypeVariables[connection.Id].AddDownstreamVariable(_memberTypeVariables[member.Id]);

                        if (!solutionFound)
                        {
                            _connectionTypeVariables[connection.Id].RemoveCurrentValue();
                            break;
                        }
                    }
                }

                if (solutionFound)
                    return true;
            }

            connection.ConnectionType = null;
            return false;
        }

        private void Connection_CleanUpVariable(Connection connection)
        {
            _connectionTypeVariables[connection.Id].PurgeHistory();
            // The chosen type's Id is saved on the connection after the search history is cleared.
            connection.ConnectionTypeId = connection.ConnectionType.Id;
        }

        #endregion
    }
}
