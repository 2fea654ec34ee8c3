/*
 * Finds structure members that share exactly the same axis start, end and normal at the axis
 * start, and lists each such group by name and Id. Comparison goes through a small snapshot of
 * these values per member and an equality comparer used by GroupBy.
 */
using STUDIO.Core.Geometry;
using RenraNex.Members;
using RenraNex.Structures;
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;

namespace RenraNex.Utility.QC.Structures
{
    public class DuplicateMembers : IHealthChecker<Structure>
    {
        public string Name => "Duplicate Members";

        public HealthCheckResult Check(Structure objectToCheck)
        {
            // Points are compared with exact equality and no tolerance, and start is matched only
            // to start, so a copy drawn in the opposite direction is not reported.
            var duplicates = objectToCheck.Members.GroupBy(m => new MemberProperties(m), new MemberPropertiesComparer()).Where(g => g.Count() > 1);

            if (!duplicates.Any())
            {
                return new HealthCheckResult(true, "No duplicate members found.");
            }

            StringBuilder message = new StringBuilder("Duplicate members found: \n\n");
            foreach (var memberGroup in duplicates)
            {
                message.AppendLine("\tMembers: " + string.Join(", ", memberGroup.Select(m => $"{m.Name} ({m.Id})")));
                message.AppendLine();
            }

            // Failures carry no locations, only the message.
            return new HealthCheckResult(false, message.ToString());
        }

        /// <summary>
        /// This class is what is being used to compare the members to see if they are identical.
        /// </summary>
        internal class MemberProperties
        {
            internal Point3d Start { get; set; }
            internal Point3d End { get; set; }
            internal Vector3d Normal { get; set; }

            internal MemberProperties(Member member)
            {
                Start = member.Axis.Start;
                End = member.Axis.End;
                // Orientation is sampled at parameter 0 only.
                Normal = member.Axis.NormalAt(0);
            }
        }

        internal class MemberPropertiesComparer : IEqualityComparer<MemberProperties>
        {
            public bool Equals(MemberProperties x, MemberProperties y)
            {
                if (!x.Start.Equals(y.Start))
                {
                    return false;
                }

                if (!x.End.Equals(y.End))
                {
                    return false;
                }

                if (!x.Normal.Equals(y.Normal))
                {
                    return false;
                }

                return true;
            }

            public int GetHashCode(MemberProperties member)
            {
                // Built only from the three compared values, so snapshots that compare equal get
                // the same hash, as GroupBy requires, provided the point and vector hashes agree
                // with their Equals.
                return 17 * (23 + member.Start.GetHashCode()) * (23 + member.End.GetHashCode()) * (23 + member.Normal.GetHashCode());
            }
        }
    }
}
