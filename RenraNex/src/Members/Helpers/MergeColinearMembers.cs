/*
 * Merges colinear, touching members into single members and records which input member became
 * which result. The constructor copies both input sets and strips their links. Execute builds
 * _memberMap from each copy to its result: generating members always enter the result, merging
 * where they can, while the other members enter only by joining a result or are kept alone. After
 * Execute, GetOldToNewMemberIdMap and GetUpdatedConnections read that map, and both throw if
 * Execute has not run.
 */
using RenraNex.Comparers.Members;
using RenraNex.Connections;
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility;

namespace RenraNex.Members.Helpers
{
    public class MergeColinearMembers
    {
        /// <summary>
        /// Copies that always reach the result, merged with earlier results where possible.
        /// </summary>
        private List<Member> _mergeGeneratingMembers;
        /// <summary>
        /// Copies that merge only by joining a result member; otherwise they are kept on their own.
        /// </summary>
        private List<Member> _membersToConsider;

        /// <summary>
        /// Key is an input copy and value is the member it became, so after merges several keys
        /// share one value; null until Execute runs.
        /// </summary>
        private Dictionary<Member, Member> _memberMap;

        /// <summary>
        /// Rebuilt from the map on every access, so each loop step sees the merges made before it.
        /// </summary>
        private List<Member> MergedMembers => new HashSet<Member>(_memberMap.Values).ToList();

        #region Constructors
        public MergeColinearMembers(
            IEnumerable<Member> mergeGeneratingMembers, IEnumerable<Member> membersToConsider)
        {
            _mergeGeneratingMembers = CleanMembers(mergeGeneratingMembers);
            _membersToConsider = CleanMembers(membersToConsider);
        }


        /// <summary>
        /// Works on duplicates so merging never changes the caller's members; connection and
        /// assembly links are cleared on the copies.
        /// </summary>
        private List<Member> CleanMembers(IEnumerable<Member> members)
        {
            List<Member> clean = members.Select(m => m.Duplicate()).ToList();

            foreach (Member member in clean)
            {
                member.ConnectionIds.Clear();
                member.AssemblyId = Guid.Empty;
            }

            return clean;
        }
        #endregion

        private void Reset()
        {
            _memberMap = new Dictionary<Member, Member>();
        }

        #region Accessors
        /// <summary>
        /// Keyed by the Id of each input copy; copies merged together map to the same result Id.
        /// </summary>
        public Dictionary<Guid, Guid> GetOldToNewMemberIdMap()
        {
            if (_memberMap == null)
                throw new InvalidOperationException("Processor must be executed before calling this method");

            return _memberMap.ToDictionary(pair => pair.Key.Id, pair => pair.Value.Id);
        }
        #endregion

        public List<Member> Execute()
        {
            Reset();

            foreach (Member oldMember in _mergeGeneratingMembers)
            {
                // Candidates are results, not inputs, so one member that bridges two earlier
                // results merges all of them in one step.
                List<Member> mergeable = MergedMembers.Where(m => CanMerge(oldMember, m)).ToList();
                if (mergeable.Count == 0)
                {
                    Member newMember = oldMember.Duplicate();
                    AddMergedMember(oldMember, newMember);
                }
                else
                {
                    // The input goes last, so MergeMany starts from an existing result and the
                    // merged member keeps that result's Id, because Merge copies member1.Id.
                    mergeable.Add(oldMember);
                    Member newMember = MergeMany(mergeable);
                    AddMergedMember(mergeable, newMember);
                }
            }

            // Members that could not yet join a result, each paired with its standalone copy.
            Dictionary<Member, Member> srcMemberMapForRemoval = new Dictionary<Member, Member>();

            foreach (Member oldMember in _membersToConsider)
            {
                List<Member> mergeable = MergedMembers.Where(m => CanMerge(oldMember, m)).ToList();
                List<KeyValuePair<Member, Member>> mergeablePending =
                    srcMemberMapForRemoval.Where(m => CanMerge(oldMember, m.Key)).ToList();

                // Example, with a distance tolerance below 1: result R on [0,1] and pending P on
                // [2,3]; a member on [1,2] joins R and pulls P in, giving one member on [0,3]. A
                // member that touches only P stays pending, so other members never merge among
                // themselves without a result.
                if (mergeable.Count == 0)
                {
                    Member newMember = oldMember.Duplicate();
                    srcMemberMapForRemoval.Add(oldMember, newMember);
                }
                else
                {
                    mergeable.AddRange(mergeablePending.Select(p => p.Key));
                    mergeable.Add(oldMember);
                    Member newMember = MergeMany(mergeable);
                    AddMergedMember(mergeable, newMember);

                    // Pulled-in members are now keys of the map, so they leave pending and are not
                    // added a second time.
                    foreach (var pair in mergeablePending)
                    {
                        srcMemberMapForRemoval.Remove(pair.Key);
                    }
                }
            }

            foreach (var pair in srcMemberMapForRemoval)
            {
                AddMergedMember(pair.Key, pair.Value);
            }

            return new HashSet<Member>(_memberMap.Values).ToList();
        }

        /// <summary>
        /// Returns copies with member ids and parameters moved to the result members; every id in a
        /// connection must belong to an input copy, or the dictionary lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public List<Connection> GetUpdatedConnections(IEnumerable<Connection> connections)
        {
            if (_memberMap == null)
                throw new InvalidOperationException("Processor must be executed before calling this method");

            Dictionary<Guid, Member> oldMemberIdToNewMember = new Dictionary<Guid, Member>();
            Dictionary<Guid, Member> oldMemberIdToOldMember = new Dictionary<Guid, Member>();

            foreach (var keyValuePair in _memberMap)
            {
                oldMemberIdToNewMember.Add(keyValuePair.Key.Id, keyValuePair.Value);
                oldMemberIdToOldMember.Add(keyValuePair.Key.Id, keyValuePair.Key);
            }

            List<Connection> copiedConnections = connections.Select(c => c.Duplicate()).ToList();
            foreach (Connection connection in copiedConnections)
            {
                connection.MemberIds = connection.MemberIds
                    .Select(oldId => oldMemberIdToNewMember[oldId].Id)
                    .ToList();

                // Iterates a snapshot because entries are removed and re-added. Each parameter
                // becomes a point on the old axis, which is projected onto the new axis. If two of
                // a connection's members merged, both entries land on one id and the later one
                // wins.
                foreach (var data in connection.MemberData.ToList())
                {
                    Member oldMember = oldMemberIdToOldMember[data.Key];
                    Member newMember = oldMemberIdToNewMember[data.Key];

                    Point3d point = oldMember.Axis.PointAtParameter(data.Value.Parameter);
                    double newParameter = newMember.Axis.ParameterAtPoint(point);
                    Guid newId = oldMemberIdToNewMember[data.Key].Id;

                    ConnectionMemberData newData = new ConnectionMemberData(newParameter);

                    connection.MemberData.Remove(data.Key);
                    connection.MemberData[newId] = newData;
                }
            }

            // Connections whose member sets became equal collapse to the first: A–C and B–C, with
            // A and B merged into M, both become {M, C}.
            return DistinctBy<Connection, IReadOnlyCollection<Guid>>(
                    copiedConnections,
                    c => new HashSet<Guid>(c.MemberIds),
                    GuidUnorderedSetComparer.Instance)
                .ToList();
        }
        #region Helpers
        private void AddMergedMember(IEnumerable<Member> subMembers, Member newMember)
        {
            foreach (Member oldMember in subMembers)
            {
                AddMergedMember(oldMember, newMember);
            }
        }

        /// <summary>
        /// If subMember is already a result, every input mapped to it is redirected to newMember;
        /// otherwise it is an input and is added as a key, which throws if it is already one.
        /// </summary>
        private void AddMergedMember(Member subMember, Member newMember)
        {
            List<Member> oldMembersMappedToSub =
                _memberMap
                    .Where(pair => pair.Value == subMember)
                    .Select(pair => pair.Key)
                    .ToList();

            if (oldMembersMappedToSub.Any())
            {
                foreach (Member oldMember in oldMembersMappedToSub)
                {
                    _memberMap[oldMember] = newMember;
                }
            }
            else
            {
                _memberMap.Add(subMember, newMember);
            }
        }

        /// <summary>
        /// Grows one member from the first item by merging the first remaining item that can join
        /// it and then rescanning. Example: [A on 0–1, C on 2–3, B on 1–2] takes B to give 0–2,
        /// then C to give 0–3. A pass with no match throws, and so does an empty list, at First().
        /// </summary>
        private static Member MergeMany(IEnumerable<Member> members)
        {
            List<Member> mergeList = new List<Member>(members);

            Member merged = mergeList.First();
            mergeList.RemoveAt(0);

            while (mergeList.Count > 0)
            {
                for (int i = 0; i < mergeList.Count; i++)
                {
                    if (CanMerge(merged, mergeList[i]))
                    {
                        merged = Merge(merged, mergeList[i]);
                        mergeList.RemoveAt(i);
                        break;
                    }
                    else if (i + 1 == mergeList.Count)
                    {
                        throw new InvalidOperationException("Attempted to merge a list of members that cannot be merged");
                    }
                }
            }

            return merged;
        }

        /// <summary>
        /// Keeps member1's Id and justifications, the higher priority, the longer member's name and
        /// the first non-null type; the axis is the union of both lines.
        /// </summary>
        private static Member Merge(Member member1, Member member2)
        {
            if (!CanMerge(member1, member2))
                throw new InvalidOperationException("Attempted to merge members that cannot be merged");

            Line line1 = member1.Axis.Analytical as Line;
            Line line2 = member2.Axis.Analytical as Line;

            Line merged = Line.CreateBooleanUnion(new[] { line1, line2 }).First();

            Vector3d norm = GetAverageNormal(member1, member2);
            int priority = Math.Max(member1.Priority, member2.Priority);
            string name = member1.Length > member2.Length ? member1.Name : member2.Name;
            IMemberType type = new List<IMemberType>()
            { GetMemberType(member1), GetMemberType(member2) }.Where(t => t != null).FirstOrDefault();

            Member m = new Member(merged, name)
            {
                Priority = priority,
                Id = member1.Id,
                XJustification = member1.XJustification,
                YJustification = member1.YJustification
            };

            // A null or zero average leaves the new member's own normal in place.
            if (norm != null && norm != (Vector3d)Point3d.Origin)
            {
                m.Axis.Segments.First().Normal = norm;
            }

            if (type != null)
            {
                m.MemberTypeId = type.Id;
            }

            return m;
        }

        /// <summary>
        /// Types conflict only when both are set; justifications must match, and both axes must be
        /// lines that are colinear and within distance tolerance.
        /// </summary>
        private static bool CanMerge(Member member1, Member member2)
        {
            if (member1 == null || member2 == null)
                return false;

            IMemberType type1 = GetMemberType(member1);
            IMemberType type2 = GetMemberType(member2);

            if (type1 != null && type2 != null && type1 != type2)
                return false;

            if (member1.XJustification != member2.XJustification)
                return false;

            if (member1.YJustification != member2.YJustification)
                return false;

            Vector3d n1 = member1.Axis.NormalAt(0);
            Vector3d n2 = member2.Axis.NormalAt(0);
            // A missing normal skips this check; opposite unit normals give a dot product of -1
            // and are rejected.
            if (n1 != null && n2 != null && Math.Abs(n1.Dot(n2) - 1) > RenraNexProject.ActiveProject.AngularTolerance)
                return false;

            Line c1 = member1.Axis.Analytical as Line;
            Line c2 = member2.Axis.Analytical as Line;
            if (c1 == null || c2 == null)
                return false;
            if (!c1.IsColinearWith(c2, 0.1))
                return false;
            // Colinear lines with a gap fail here, so only touching or overlapping lines merge.
            if (c1.DistanceTo(c2) > RenraNexProject.ActiveProject.DistanceTolerance)
                return false;

            return true;
        }

        private static Vector3d GetAverageNormal(Member member1, Member member2)
        {
            List<Vector3d> normals = new List<Vector3d>(2) { member1.Axis.NormalAt(0), member2.Axis.NormalAt(0) };
            normals = normals.Where(n => n != null).ToList();

            if (normals.Count == 0)
                return null;

            return Vector3d.Average(normals);
        }
        private static IMemberType GetMemberType(Member member)
        {
            if (member.MemberType != null)
                return member.MemberType;

            return null;
        }

        /// <summary>
        /// Keeps the first element for each key; as an iterator, it runs the argument checks only
        /// once enumeration starts.
        /// </summary>
        private IEnumerable<TSource> DistinctBy<TSource, TKey>(
            IEnumerable<TSource> source, Func<TSource, TKey> keySelector, IEqualityComparer<TKey> comparer = null)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (keySelector == null)
                throw new ArgumentNullException(nameof(keySelector));

            HashSet<TKey> seen = new HashSet<TKey>(comparer);
            foreach (TSource element in source)
            {
                if (seen.Add(keySelector(element)))
                    yield return element;
            }
        }
        #endregion

        public sealed class GuidUnorderedSetComparer : IEqualityComparer<IReadOnlyCollection<Guid>>
        {
            public static readonly GuidUnorderedSetComparer Instance = new GuidUnorderedSetComparer();

            private GuidUnorderedSetComparer()
            {
            }

            public bool Equals(IReadOnlyCollection<Guid> x, IReadOnlyCollection<Guid> y)
            {
                return SetEqualsGuids(x, y);
            }

            /// <summary>
            /// XOR is independent of order, matching Equals, which ignores order.
            /// </summary>
            public int GetHashCode(IReadOnlyCollection<Guid> obj)
            {
                int hash = 0;
                foreach (Guid id in obj)
                {
                    hash ^= id.GetHashCode();
                }
                return hash;
            }

            private bool SetEqualsGuids(IEnumerable<Guid> first, IEnumerable<Guid> second)
            {
                if (ReferenceEquals(first, second))
                    return true;
                if (first == null || second == null)
                    return false;

                HashSet<Guid> firstSet = new HashSet<Guid>(first);
                HashSet<Guid> secondSet = new HashSet<Guid>(second);
                return firstSet.SetEquals(secondSet);
            }
        }

    }
}
