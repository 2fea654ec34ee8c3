/*
 * Merges collinear straight members into longer ones and records which merged member each input
 * became, so connections can be remapped afterwards. Inputs are duplicated and stripped of
 * connection and assembly links first. Execute merges the generating members among themselves,
 * then lets considered members join those merges. Considered members that join nothing are kept as
 * copies. GetUpdatedConnections reads the map Execute builds, so Execute must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Connections;
using RenraNex.Members.Helpers;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.CurveHelpers;
using STUDIO.Core.Utility.Comparers;
using STUDIO.Core.Utility.Comparers.WrappedComparers;

namespace RenraNex.Members.Processors
{
    public class MergeColinearMembers_MProcessor
    {
        #region Fields

        private List<Member> _mergeGeneratingMembers;
        private List<Member> _membersToConsider;
        
        /// <summary>
        /// Maps each input duplicate to the merged member that now stands for it; several keys can
        /// share one value.
        /// </summary>
        private Dictionary<Member,Member> _memberMap;

        #endregion
        #region Properties

        /// <summary>
        /// Distinct merged members, rebuilt from the map values on every access.
        /// </summary>
        private List<Member> MergedMembers => _memberMap.Values.ToHashSet().ToList();

        #endregion

        #region Constructors

        public MergeColinearMembers_MProcessor(IEnumerable<Member> mergeGeneratingMembers, IEnumerable<Member> membersToConsider)
        {
            _mergeGeneratingMembers = CleanMembers(mergeGeneratingMembers);
            _membersToConsider = CleanMembers(membersToConsider);
        }

        private List<Member> CleanMembers(IEnumerable<Member> members)
        {
            // Working on duplicates leaves the callers' members untouched by the clearing below
            // and by merging.
            var duplicates = members.Select(m => m.Duplicate()).ToList();
            foreach (var m in duplicates)
            {
                m.ConnectionIds.Clear();
                m.AssemblyId = Guid.Empty;
            }

            return duplicates;
        }

        private void Reset()
        {
            // A fresh map per run stops results of an earlier Execute from leaking in.
            _memberMap = new Dictionary<Member, Member>();
        }

        #endregion
        #region Methods

        public List<Member> Execute()
        {
            Reset();

            foreach (var oldMember in _mergeGeneratingMembers)
            {
                // Candidates are only merged members already produced, so a generating member
                // joins earlier ones or starts its own.
                var mergeable = MergedMembers.Where(m => CanMerge(oldMember, m)).ToList();
                if (mergeable.Count == 0)
                {
                    var newMember = oldMember.Duplicate();
                    AddMergedMember(oldMember, newMember);
                    continue;
                }
                
                // Existing merged members come first in the list, so the result keeps the Id of
                // the first of them.
                mergeable.Add(oldMember);
                var mergedMember = MergeMany(mergeable);
                // Mapping each part to the new member also repoints every input that was already
                // mapped to a part.
                AddMergedMember(mergeable, mergedMember);
            }

            // Considered members touching no merged member wait here, because a later considered
            // member may still pull them into a merge.
            var temporary = new Dictionary<Member, Member>();
            
            foreach (var oldMember in _membersToConsider)
            {
                var mergeable = MergedMembers.Where(m => CanMerge(oldMember, m)).ToList();
                var tempMerge = temporary.Where(m => CanMerge(oldMember, m.Key)).ToList();
                if (mergeable.Count == 0)
                {
                    var newMember = oldMember.Duplicate();
                    temporary.Add(oldMember, newMember);
                    continue;
                }
                
                // Waiting members that touch this one are merged in too and then removed from the
                // waiting set.
                mergeable.AddRange(tempMerge.Select(p => p.Key));
                mergeable.Add(oldMember);
                // MergeMany throws if some part can never be reached by chaining merges from the
                // first.
                var mergedMember = MergeMany(mergeable);
                AddMergedMember(mergeable, mergedMember);
                
                foreach (var kvp in tempMerge)
                {
                    temporary.Remove(kvp.Key);
                }
            }
            
            // Leftover waiting members are mapped to their own copies.
            foreach (var kvp in temporary)
            {
                AddMergedMember(kvp.Key, kvp.Value);
            }
            
            return MergedMembers.ToHashSet().ToList();
        }
        
        public List<Connection> GetUpdatedConnections(IEnumerable<Connection> connections)
        {
            // _memberMap stays null until Execute runs.
            if (_memberMap == null)
            {
                throw new InvalidOperationException("Processor must be executed before calling this method");
            }
            
            Dictionary<Guid,Member> guidMap = new Dictionary<Guid, Member>();

            foreach (var kvp in _memberMap)
            {
                guidMap.Add(kvp.Key.Id, kvp.Value);
            }
            
            var newConnections = connections.Select(c => c.Duplicate()).ToList();
            foreach (var c in newConnections)
            {
                // Each reference becomes the Id of the merged member it turned into, so one
                // connection may now name the same member twice.
                c.MemberIds = c.MemberIds.Select(oldId => guidMap[oldId].Id).ToList();
            }
            
            return newConnections.ToList();
        }

        #endregion
        #region Helpers

        private void AddMergedMember(IEnumerable<Member> subMembers, Member newMember)
        {
            foreach (var member in subMembers)
            {
                AddMergedMember(member, newMember);
            }
        }
        
        private void AddMergedMember(Member subMember, Member newMember)
        {
            // When subMember is a merged member from an earlier step, every input mapped to it is
            // repointed to the new member; otherwise subMember is an input and gets its own entry.
            var oldKeys = _memberMap.Where(pair => pair.Value == subMember).Select(pair => pair.Key).ToList();
            if (oldKeys.Any())
            {
                foreach (var oldMember in oldKeys)
                {
                    _memberMap[oldMember] = newMember;
                }
            }
            else
            {
                _memberMap.Add(subMember, newMember);
            }
        }

        private static Member MergeMany(IEnumerable<Member> members)
        {
            var memberList = new List<Member>(members);
            // The first member seeds the result, and each pass absorbs the first remaining member
            // that now touches it; e.g. for A, C, B along one line with C beyond B, A absorbs B
            // first and then C.
            var mergedMember = memberList.First();
            memberList.RemoveAt(0);
            while (memberList.Count > 0)
            {
                for (var i = 0; i < memberList.Count; i++)
                {
                    if (CanMerge(mergedMember, memberList[i]))
                    {
                        mergedMember = Merge(mergedMember, memberList[i]);
                        memberList.RemoveAt(i);
                        break;
                    }

                    // Reaching the last member without a match means nothing left can join.
                    if (i + 1 == memberList.Count)
                    {
                        throw new InvalidOperationException("Attempted to merge a list of members that cannot be merged");
                    }
                }
            }

            return mergedMember;
        }

        private static Member Merge(Member member1, Member member2)
        {
            if (!CanMerge(member1, member2))
            {
                throw new InvalidOperationException("Attempted to merge members that cannot be merged");
            }

            var newCurve = Line.CreateBooleanUnion(new List<Line>() { member1.AnalyticalAxis as Line, member2.AnalyticalAxis as Line }).First();
            // Null normals are skipped; a null or zero average leaves the new member's normal
            // unset.
            var newNormal = Triple.Average(new[] { GetNormal(member1), GetNormal(member2) }.Where(t => t != null));
            var newPriority = Math.Max(member1.Priority, member2.Priority);
            // The longer member's name wins; on equal length member2's name is used.
            var newName = member1.Length > member2.Length ? member1.Name : member2.Name;
            // The first non-null type wins; CanMerge already ensured that two non-null types
            // agree.
            var newType = new[] { GetMemberType(member1), GetMemberType(member2) }.Where(t => t != null).FirstOrDefault();

            // Keeping member1's Id makes the merged member carry the first part's identity.
            var newMember = new Member(newCurve, newName) { Priority = newPriority, Id = member1.Id };
            if (newNormal != null && newNormal != Triple.Origin) { newMember.Normal = newNormal; }
            if (newType != null) { newMember.MemberTypeId = newType.Id; }

            return newMember;
        }

        private static bool CanMerge(Member member1, Member member2)
        {
            if (member1 == null || member2 == null) { return false; }

            var type1 = GetMemberType(member1);
            var type2 = GetMemberType(member2);
            // A missing type on either side does not block a merge.
            if (type1 != null && type2 != null && type1 != type2) { return false; }

            var normal1 = GetNormal(member1);
            var normal2 = GetNormal(member2);
            // Unit normals must point the same way within angular tolerance: the dot product must
            // be near 1, so opposite normals (dot -1) are rejected.
            if (normal1 != null && normal2 != null && Math.Abs(normal1.Dot(normal2) - 1) > RenraNexProject.ActiveProject.AngularTolerance) { return false; }

            var line1 = member1.AnalyticalAxis as Line;
            var line2 = member2.AnalyticalAxis as Line;
            if (line1 == null || line2 == null) { return false; }
            if (!line1.IsColinearWith(line2, 0.1)) { return false; }
            // Collinear lines separated by more than the distance tolerance cannot merge, so only
            // touching or overlapping segments join.
            if (line1.DistanceTo(line2) > RenraNexProject.ActiveProject.DistanceTolerance) { return false; }

            return true;
        }
        
        private static Triple GetNormal(Member member)
        {
            return member.Normal?.Normalized();
        }

        private static IMemberType GetMemberType(Member member)
        {
            return member.MemberType ?? null;
        }
        
        #endregion
    }
}
