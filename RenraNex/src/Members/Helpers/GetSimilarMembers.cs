/*
 * Filters candidate members down to those matching a base member on whichever criteria are
 * switched on. Each Include flag enables one test in AreSimilar, and every flag defaults to false,
 * so with none set every candidate is returned, the base member too if it is among them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Projects;

namespace RenraNex.Members.Helpers
{
    public class GetSimilarMembers
    {
        public bool IncludeMemberType { get; set; } = false;        
        public bool IncludeMachine { get; set; } = false;
        public bool IncludeAxisLength { get; set; } = false;
        public bool IncludeAxisDirection { get; set; } = false;
        public bool IncludeNormal { get; set; } = false;
        public bool IncludePriority { get; set; } = false;
        public bool IncludeName { get; set; } = false;
        public bool IncludeStructure { get; set; } = false;
        public bool IncludeAssembly { get; set; } = false;

        public IEnumerable<Member> GetSimilar(Member baseMember, IEnumerable<Member> candidates)
        {
            // Lazy: the filter runs when the result is enumerated and uses the flag values at that
            // moment.
            return candidates.Where(c => AreSimilar(baseMember, c));
        }

        private bool AreSimilar(Member member1, Member member2)
        {
            if (IncludeMemberType && member1.MemberType != member2.MemberType) return false;

            // Two members with no MemberType match here, and they differ if only one of them has
            // none; otherwise their Machine values must be equal.
            if (IncludeMachine)
            {
                if (member1.MemberType == null && member2.MemberType != null) return false;
                if (member1.MemberType != null && member2.MemberType == null) return false;
                if (member1.MemberType != null && member2.MemberType != null && member1.MemberType.Machine != member2.MemberType.Machine) return false;
            }

            // A length difference equal to the active project's DistanceTolerance still matches.
            if (IncludeAxisLength && Math.Abs(member1.Length - member2.Length) > RenraNexProject.ActiveProject.DistanceTolerance) return false;

            // Compares start-to-end unit directions, whose dot product must exceed 1 minus
            // AngularTolerance: a tolerance of 0.01 needs a dot above 0.99, so members pointing
            // opposite ways (dot -1) never match.
            if (IncludeAxisDirection && (member1.Axis.End - member1.Axis.Start).Normalized().Dot((member2.Axis.End - member2.Axis.Start).Normalized()) <= (1 - RenraNexProject.ActiveProject.AngularTolerance)) return false;

            if (IncludeNormal)
            {
                // Normals are compared segment by segment by index, so both axes need the same
                // segment count, and each pair must pass the same dot-product test as the
                // direction.
                if (member1.Axis.Segments.Count != member2.Axis.Segments.Count) return false;

                for (var index = 0; index < member1.Axis.Segments.Count; index++)
                {
                    if (member1.Axis.Segments[index].Normal.Dot(member2.Axis.Segments[index].Normal) <= (1 - RenraNexProject.ActiveProject.AngularTolerance)) return false;
                }
            }

            if (IncludePriority && member1.Priority != member2.Priority) return false;
            if (IncludeName && member1.Name != member2.Name) return false;
            if (IncludeStructure && member1.StructureId != member2.StructureId) return false;
            if (IncludeAssembly && member1.AssemblyId != member2.AssemblyId) return false;

            return true;
        }
    }
}
