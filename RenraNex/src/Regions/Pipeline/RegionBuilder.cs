using RenraNex.Assemblies;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Connections;
using RenraNex.Connections.ConnectionGenerators;
using RenraNex.Members;
using RenraNex.Members.Helpers;
using RenraNex.Projects;
using RenraNex.Regions.Utility;
using STUDIO.Core.DataStructures.Maps;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Visualization;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Conditions.Identifiables;

namespace RenraNex.Regions.Pipeline
{
    /// <summary>
    /// Used to assemble regions from an input recipe
    /// </summary>
    public class RegionBuilder : IRegionBuilder
    {
        /// <summary>
        /// Region being built
        /// </summary>
        public Region Region { get; }

        /// <summary>
        /// PSub for assembly. Generally this will be the Original Extents of Region.
        /// </summary>
        public PSub PSub { get; private set; }

        /// <summary>
        /// Defines the preferred connection types. This will default to the common connection types in the current SchoolProject.
        /// </summary>
        public Table<IConnectionType> ConnectionTypes { get; private set; }
        /// <summary>
        /// Defines the preferred membe types. This will default to the common member types in the current SchoolProject.
        /// </summary>
        public Table<IMemberType> MemberTypes { get; private set; }

        /// <summary>
        /// Maps halfedges to members as signified by settlers.
        /// </summary>
        public Map<Guid, Guid> HalfedgeToMemberMap { get; } = new Map<Guid, Guid>();
        /// <summary>
        /// Maps faces to members as signified by settlers.
        /// </summary>
        public Map<Guid, Guid> FaceToMemberMap { get; } = new Map<Guid, Guid>();

        /// <summary>
        /// Stores IDs of any inhibited components
        /// </summary>
        private readonly HashSet<Guid> _inhibitedComponents = new HashSet<Guid>();
        /// <summary>
        /// Maps a member's ID to their connection setup
        /// </summary>
        private readonly Dictionary<Guid, ConnectionSetup> _connectionSetups = new Dictionary<Guid, ConnectionSetup>();
        /// <summary>
        /// Stores connection preferences by member ID
        /// </summary>
        private readonly Dictionary<Guid, List<ConnectionPreference>> _connectionPreferences = new Dictionary<Guid, List<ConnectionPreference>>();
        /// <summary>
        /// Stores IDs of any members that should NOT be merged together.
        /// </summary>
        private readonly HashSet<Guid> _noMerge = new HashSet<Guid>();

        /// <summary>
        /// Tracks changes in halfedge IDs as the PSub is modified.
        /// </summary>
        private IdMap _changeMap;

        /// <summary>
        /// Creates a new instance of <see cref="RegionBuilder"/>
        /// </summary>
        /// <param name="region"></param>
        /// <param name="connectionTypes"></param>
        /// <param name="memberTypes"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public RegionBuilder(Region region, IEnumerable<IConnectionType> connectionTypes, IEnumerable<IMemberType> memberTypes)
        {
            Region = region ?? throw new ArgumentNullException(nameof(region));
            // Working on a duplicate lets UpdateExtents reshape PSub while OriginalExtents stays
            // unchanged for the next Execute.
            PSub = region.OriginalExtents.Duplicate();
            // An empty list falls back to the active project's default types, so
            // MemberTypes.First() in TryAddMember has something to return. A null list throws when
            // Any is called.
            ConnectionTypes = connectionTypes.Any() ? [.. connectionTypes] : [.. RenraNexProject.ActiveProject.ConnectionTypes.GetDefaultItems()];
            MemberTypes = memberTypes.Any() ? [.. memberTypes] : [.. RenraNexProject.ActiveProject.MemberTypes.GetDefaultItems()];
        }

        /// <summary>
        /// Execute the RegionBuilder mautomatically constructing a region from a <see cref="Recipe"/>.
        /// </summary>
        /// <param name="recipe"></param>
        public void Execute(Recipe recipe)
        {
            // reset
            Reset();
            // create primary assembly
            CreatePrimaryAssembly();
            // follow recipe
            recipe.Execute(this);
            // combine collinear members
            MergeMember();
            // define member and connection types
            FinalizeTypes();
            // regenerate region
            Region.Regenerate();
            // store final extents
            Region.Extents = PSub;
            // finalize member maps
            Region.HalfedgeToMemberMap = HalfedgeToMemberMap;
            // Colouring runs last because it looks up members through the region's final face map.
            Region.FaceToMemberMap = FaceToMemberMap;
            // color members by face
            ColorMembers();
        }

        /// <summary>
        /// Reset the state of this builder
        /// </summary>
        private void Reset()
        {
            // Clearing everything lets the same builder run Execute more than once without
            // leftover members or state from an earlier run.
            Region.Members.Clear();
            Region.Connections.Clear();
            Region.Assemblies.Clear();

            _inhibitedComponents.Clear();
            _connectionSetups.Clear();
            _connectionPreferences.Clear();
            _noMerge.Clear();
            // Dropping the change map means IDs from an earlier run are never merged with the new
            // PSub's changes.
            _changeMap = null;
            foreach (var id in HalfedgeToMemberMap.ForwardKeys.ToList())
                HalfedgeToMemberMap.RemoveFromKey(id);
            foreach (var id in FaceToMemberMap.ForwardKeys.ToList())
                FaceToMemberMap.RemoveFromKey(id);
            PSub = Region.OriginalExtents.Duplicate();
        }

        /// <summary>
        /// Creates a new frame assembly for the region
        /// </summary>
        private void CreatePrimaryAssembly()
        {
            var frame = new Frame(Region.Plane)
            {
                Color = Region.Color,
                Name = Region.Name,
                Parent = Region
            };
            // This must be the first assembly: AddMemberToAssembly and MergeMember both use
            // Assemblies.First() as the primary one.
            Region.Assemblies.Add(frame);
        }

        /// <summary>
        /// Merge together any members that are colinear
        /// </summary>
        private void MergeMember()
        {
            // combine members that are colinear
            var membersForMerging = Region.Members.Where(m => !_noMerge.Contains(m.Id)).ToList();
            // Members marked with DisallowMerge are passed in separately, as the second argument,
            // rather than dropped, so the merge can still take them into account while leaving
            // them unmerged.
            var mergeColinear = new MergeColinearMembers(membersForMerging, Region.Members.Except(membersForMerging));
            var mergedMembers = mergeColinear.Execute();
            // store connections and sync
            var mergedConnections = new Table<Connection>();
            foreach (var conn in mergeColinear.GetUpdatedConnections(Region.Connections))
                mergedConnections.Add(conn);
            // create map that maps old member IDs to new member IDs
            var oldToNew = mergeColinear.GetOldToNewMemberIdMap();
            // update halfedge and face maps
            foreach (var halfedgeId in HalfedgeToMemberMap.ForwardKeys.ToList())
            {
                // Every member ID in the map must appear in oldToNew, including members kept out
                // of the merge, or the indexer throws. Distinct collapses members that merged into
                // one, so a halfedge that held two in-line members ends up pointing at the single
                // merged one.
                var newIds = HalfedgeToMemberMap.GetForward(halfedgeId).Select(i => oldToNew[i]).Distinct();
                HalfedgeToMemberMap.RemoveFromKey(halfedgeId);
                HalfedgeToMemberMap.AddForward(halfedgeId, newIds);
            }
            foreach (var faceId in FaceToMemberMap.ForwardKeys.ToList())
            {
                var newIds = FaceToMemberMap.GetForward(faceId).Select(i => oldToNew[i]).Distinct();
                FaceToMemberMap.RemoveFromKey(faceId);
                FaceToMemberMap.AddForward(faceId, newIds);
            }
            // reset the primary assembly
            var assembly = Region.Assemblies.First();
            // The primary assembly's member list is rebuilt from scratch below, because the IDs it
            // held may no longer exist after merging.
            assembly.MemberIds.Clear();
            // sync new memebers
            Region.Members.Clear();
            foreach (var member in mergedMembers)
            {
                // Connection IDs are rebuilt only from the updated connections, so links to
                // connections that disappeared in the merge are dropped.
                member.ConnectionIds = new HashSet<Guid>(mergedConnections.Where(c => c.MemberIds.Contains(member.Id)).Select(c => c.Id));
                // sync
                member.SwitchContext(Region);
                member.AssemblyId = assembly.Id;
                assembly.MemberIds.Add(member.Id);
            }
            // sync merged connections
            Region.Connections.Clear();
            foreach (var conn in mergedConnections)
            {
                conn.SwitchContext(Region);
            }
        }

        /// <summary>
        /// Assigns random member colors for visual reference
        /// </summary>
        private void ColorMembers()
        {
            var colorGenerator = new ColorGenerator();
            // color all memebers based on the face
            foreach (var face in PSub.Faces)
            {
                // Each face gets its own colour; a member shared by several faces ends up with the
                // colour of the last face visited.
                var color = colorGenerator.Next();
                // color members
                foreach (var member in RenraNex.Regions.Utility.GetMembersByHost.GetFaceMembers(Region, new HasId(new List<Guid> { face.Id }), true))
                {
                    member.Color = color;
                }
            }
        }

        /// <summary>
        /// Match region's set of connection types and member types to what's actually in the Region
        /// </summary>
        private void FinalizeTypes()
        {
            // The preferred types and the types actually in use are combined; OfType removes null
            // types before the IDs are taken and made distinct.
            Region.ConnectionTypeIds = ConnectionTypes.Concat<IConnectionType>(Region.Connections.Select(c => c.ConnectionType))
                .OfType<IConnectionType>()
                .Select(t => t.Id)
                .Distinct()
                .ToList();
            Region.MemberTypeIds = MemberTypes.Concat<IMemberType>(Region.Members.Select(m => m.MemberType))
                .OfType<IMemberType>()
                .Select(t => t.Id)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Try adding a member to a component of the PSub.
        /// </summary>
        /// <param name="component"></param>
        /// <param name="member"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        public bool TryAddMember(IDcelComponent component, Member member)
        {
            // make sure member has member type
            if (member.MemberType == null)
                member.MemberType = MemberTypes.First();
            // add to proper component
            bool added;
            // Only faces and halfedges can host members; any other component type throws instead
            // of returning false.
            switch (component)
            {
                case Face2d face:
                    added = AddMemberOnFace(face, member);
                    break;
                case HalfEdge2d halfEdge:
                    added = AddMemberOnHalfedge(halfEdge, member);
                    break;
                default:
                    throw new InvalidOperationException($"Unsupported component type: {component.GetType()}");
            }
            // ignore if no added
            if (!added) return false;
            // store type
            MemberTypes.Add(member.MemberType);
            // generate connections
            GenerateConnections(member);
            // add to assembly
            AddMemberToAssembly(member);
            // return success
            return true;
        }

        /// <summary>
        /// Add a member to a halfedge of the PSub
        /// </summary>
        /// <param name="halfEdge"></param>
        /// <param name="member"></param>
        /// <returns></returns>
        private bool AddMemberOnHalfedge(HalfEdge2d halfEdge, Member member)
        {
            // cannot have 2 member on the same wall
            if (HalfedgeToMemberMap.ContainsFromKey(halfEdge.Id))
                return false;
            // cannot add to inhibited
            if (_inhibitedComponents.Contains(halfEdge.Id))
                return false;
            // map host to member
            HalfedgeToMemberMap.Add(halfEdge.Id, member.Id);
            // store member if not already
            if (Region.Members.Contains(member.Id))
                return true;
            Region.Members.Add(member);
            member.Context = Region;
            return true;
        }

        /// <summary>
        /// Add a member to a face of the PSub
        /// </summary>
        /// <param name="face"></param>
        /// <param name="member"></param>
        /// <returns></returns>
        private bool AddMemberOnFace(Face2d face, Member member)
        {
            // cannot add to inhibited
            if (_inhibitedComponents.Contains(face.Id))
                return false;
            // store face relation
            FaceToMemberMap.Add(face.Id, member.Id);
            // store member if not already
            if (Region.Members.Contains(member.Id))
                return true;
            Region.Members.Add(member);
            member.Context = Region;
            return true;
        }

        /// <summary>
        /// Generate connections for a member
        /// </summary>
        /// <param name="member"></param>
        private void GenerateConnections(Member member)
        {
            // generate connections with neighbors
            var generator = new ConnectionGenerator(ConnectionTypes, Region.MemberTypes);
            // The new member is left out of its own neighbour set, so it is never connected to
            // itself.
            foreach (var connection in generator.GenerateConnections(member, Region.Members.Except(new[] { member })))
            {
                // A connection is dropped if the setup of any member it joins rejects it; the
                // checks stop at the first member that refuses.
                bool allowConnection = true;
                foreach (var id in connection.MemberIds)
                {
                    var member2 = Region.Members[id];
                    // setup defined for member? filter connections through conditions
                    if (_connectionSetups.TryGetValue(id, out ConnectionSetup setup))
                    {
                        // cancel generation if setup doesn't approve
                        if (!setup.ShouldKeepConnection(this, member2, connection))
                        {
                            allowConnection = false;
                            break;
                        }
                    }
                    // preferences defined for member? overwrite connection types
                    if (_connectionPreferences.TryGetValue(member2.Id, out List<ConnectionPreference> preferences))
                    {
                        // Every preference whose condition matches is applied in the order it was
                        // added, so the last matching preference decides the connection type.
                        foreach (var preference in preferences)
                        {
                            // match the determined pair with a stored pair
                            if (preference.Condition.Check(new MemberConnectionPair(member2, connection)))
                            {
                                // overwrite type
                                connection.ConnectionType = preference.ConnectionType;
                            }
                        }
                    }
                    // update member's connections
                    member2.ConnectionIds.Add(connection.Id);
                }
                // skip if connection disallowed (setup disapproves)
                if (!allowConnection)
                    continue;
                // sync contexts
                connection.SwitchContext(Region);
                // update members
                foreach (var m in connection.Members)
                {
                    // The connection ID goes onto ConnectionIds a second time here; ConnectionIds
                    // is a HashSet after merging, so the repeat does not create a duplicate entry
                    // there.
                    m.ConnectionIds.Add(connection.Id);
                }
            }
        }

        /// <summary>
        /// Add the member to the primary assembly.
        /// </summary>
        /// <param name="member"></param>
        private void AddMemberToAssembly(Member member)
        {
            var assembly = Region.Assemblies.First();
            assembly.MemberIds.Add(member.Id);
            member.AssemblyId = assembly.Id;
        }

        /// <summary>
        /// Inhibit a given component
        /// </summary>
        /// <param name="component"></param>
        public void InhibitComponent(IDcelComponent component)
        {
            _inhibitedComponents.Add(component.Id);
        }

        /// <summary>
        /// Store a connection setup for a member
        /// </summary>
        /// <param name="member"></param>
        /// <param name="setup"></param>
        public void AddConnectionSetup(Member member, ConnectionSetup setup)
        {
            _connectionSetups[member.Id] = setup;
        }

        /// <summary>
        /// Store connection preference for a member
        /// </summary>
        /// <param name="member"></param>
        /// <param name="pref"></param>
        public void AddConnectionPreference(Member member, ConnectionPreference pref)
        {
            // Preferences build up per member and are never replaced, unlike the connection setup,
            // where a later one overwrites the earlier.
            if (!_connectionPreferences.ContainsKey(member.Id))
                _connectionPreferences[member.Id] = new List<ConnectionPreference>();
            _connectionPreferences[member.Id].Add(pref);
        }

        /// <summary>
        /// Prevent a member from being merged with colinear members
        /// </summary>
        /// <param name="memberId"></param>
        public void DisallowMerge(Guid memberId)
        {
            _noMerge.Add(memberId);
        }

        /// <summary>
        /// Gets a list of halfedges that are available for member assignment
        /// </summary>
        /// <returns></returns>
        public List<HalfEdge2d> GetAvailableHalfedges()
        {
            // Halfedges that border the void face are left out, so only halfedges inside the
            // region are offered.
            var halfedges = PSub.HalfEdges
                .Where(he => !he.IncidentFace.IsVoid && !_inhibitedComponents.Contains(he.Id));
            return halfedges.ToList();
        }

        /// <summary>
        /// Gets a list of faces that are available for member assignment
        /// </summary>
        /// <returns></returns>
        public List<Face2d> GetAvailableFaces()
        {
            var faces = PSub.Faces
                .Where(f => !f.IsVoid && !_inhibitedComponents.Contains(f.Id));
            return faces.ToList();
        }

        /// <inheritdoc/>
        public List<T> GetAvailableComponents<T>() where T : IDcelComponent
        {
            // Only Face2d and HalfEdge2d are supported; any other T throws.
            if (typeof(T) == typeof(Face2d))
                return GetAvailableFaces().Cast<T>().ToList();
            else if (typeof(T) == typeof(HalfEdge2d))
                return GetAvailableHalfedges().Cast<T>().ToList();
            else
                throw new InvalidOperationException($"Unsupported component type: {typeof(T).Name}");
        }

        /// <summary>
        /// Determines if a halfedge is occupied
        /// </summary>
        /// <param name="halfedgeId"></param>
        /// <returns></returns>
        public bool HalfedgeIsOccupied(Guid halfedgeId)
        {
            return HalfedgeToMemberMap.ContainsFromKey(halfedgeId);
        }

        /// <summary>
        /// Execute the operation on the current PSub and update all data structures accordingly
        /// </summary>
        /// <param name="operation"></param>
        public bool UpdateExtents(PSubOperation operation)
        {
            var newPsub = operation.Execute();
            // did not change
            if (operation.ChangeMap.IsEmpty) return false;
            // get new extents
            PSub = new PSub(newPsub);
            // merge changes to map
            if (_changeMap == null || _changeMap.IsEmpty)
            {
                _changeMap = operation.ChangeMap;
            }
            else if (!operation.ChangeMap.IsEmpty)
            {
                _changeMap = IdMap.Merge(_changeMap, operation.ChangeMap);
            }
            // update maps
            UpdateMap(HalfedgeToMemberMap, operation.ChangeMap);
            UpdateMap(FaceToMemberMap, operation.ChangeMap);
            // The inhibited set is remapped too, so a component inhibited before a split stays
            // unavailable after it.
            UpdateInhibitedComponents(operation.ChangeMap);
            return true;
        }

        /// <summary>
        /// Maps changed inhibited IDs to new IDs
        /// </summary>
        /// <param name="changeMap"></param>
        private void UpdateInhibitedComponents(IdMap changeMap)
        {
            foreach (var iId in _inhibitedComponents.ToList())
            {

                // An inhibited component that was split or renamed passes its inhibition on to all
                // of its new IDs; IDs the operation left alone stay as they are.
                if (changeMap.ContainsFromKey(iId))
                {
                    var newIds = changeMap.GetForward(iId);
                    _inhibitedComponents.Remove(iId);
                    foreach (var id in newIds)
                        _inhibitedComponents.Add(id);
                }
            }
        }

        /// <summary>
        /// Maps changed IDs to new IDs
        /// </summary>
        /// <param name="map"></param>
        /// <param name="changeMap"></param>
        private void UpdateMap(Map<Guid, Guid> map, IdMap changeMap)
        {
            if (changeMap == null) return;
            foreach (var id in map.ForwardKeys.ToList())
            {
                // Every current key is looked up, so the change map is expected to hold an entry
                // for each ID still in the subdivision.
                var newIds = changeMap.GetForward(id);
                // Only keys the change map reports as altered are moved: a key mapped to anything
                // other than exactly itself has its members re-attached to every new ID, so a
                // split halfedge or face keeps its members on each piece.
                if (newIds.First() != id || newIds.Count != 1)
                {
                    var indexIds = map.GetForward(id).ToList();
                    map.RemoveFromKey(id);
                    foreach (var nId in newIds)
                        map.AddForward(nId, indexIds);
                }
            }
        }
    }
}
