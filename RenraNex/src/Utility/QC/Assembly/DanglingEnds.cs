/*
 * Reports members whose start or end falls in a stretch of axis that no connection covers. Each
 * connection's bounding points are projected onto the member axis to give a parameter span, and
 * these spans are removed from the whole domain, leaving uncovered gaps sorted along the axis. The
 * first gap is tested against the start and the last against the end, after scaling by member
 * length, and ConcernLengths can then exempt gaps by their size. All failures accumulate in one
 * shared result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Enums;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;

namespace RenraNex.Utility.QC.Assembly
{
    public class DanglingEnds : AssemblyCheck
    {
        public override string Name => "Dangling Ends";

        /// <summary>
        /// The maximum distance between points to consider them the same
        /// </summary>
        public double Tolerance { get; set; } = RenraNexProject.ActiveProject.DistanceTolerance;

        /// <summary>
        /// Condition that the concern lengths will consider.
        /// Examples: True - Have any member non-zero length that is not covered.
        ///           The default value, single point, is to just catch points that aren't covered.
        /// </summary>
        public List<Domain> ConcernLengths { get; set; } = new List<Domain>();

        /// <summary>
        /// A condition that will filter the members to search, so that only members meeting this condition are considered.
        /// </summary>
        public ICondition<Member> Condition { get; set; } = new TrueCondition<Member>();

        public override HealthCheckResult Check(IAssembly assembly)
        {
            HealthCheckResult result = new HealthCheckResult() { Passed = true };

            foreach (var member in assembly.GetMembers().Where(Condition.Check))
            {
                List<Domain> nonConnectionDomains = GetNonConnectionDomains(member);

                // No gaps means connections cover the whole axis; skipping here also keeps First
                // and Last below from running on an empty list.
                if (nonConnectionDomains.Count == 0)
                {
                    continue;
                }

                bool start = !IsDangling(member, nonConnectionDomains, true);
                bool end = !IsDangling(member, nonConnectionDomains, false);

                if (!(start && end))
                {
                    result.Passed = false;
                    result.Message += $"Member {member.Name} has a dangling end.\n";
                    if (!start)
                    {
                        result.Locations.Add(member.Axis.Start);
                    }

                    if (!end)
                    {
                        result.Locations.Add(member.Axis.End);
                    }
                }
                
            }

            return result;
        }

        private bool IsDangling(Member m, List<Domain> nonConnectionDomains, bool atStart)
        {
            // Example: a member of length 10 with one connection spanning parameters 0.3 to 1
            // leaves one gap, scaled to 0 to 3; location 0 lies within it, so the start dangles,
            // while location 10 lies outside it, so the end does not.
            double dangleLoc = atStart ? 0 : m.Length;

            Domain checkDomain = atStart ? nonConnectionDomains.First() : nonConnectionDomains.Last();

            checkDomain = checkDomain.Duplicate() * m.Length;

            if (checkDomain.Contains(dangleLoc, Tolerance) != Containment.CrossesInclusive)
            {
                return false;
            }

            if (ConcernLengths == null || ConcernLengths.Count == 0)
            {
                return true;
            }

            // Dangling only if at least one concern domain does not report the gap length as
            // CrossesInclusive.
            return ConcernLengths.Any(c => c.Contains(checkDomain.Size, Tolerance) != Containment.CrossesInclusive);
        }

        private List<Domain> GetNonConnectionDomains(Member member)
        {
            var domains = member.Connections.Select(c => GetConnectionDomain(member, c)).OfType<Domain>();

            if (!domains.Any())
            {
                // A member with no usable connection is wholly uncovered, so both ends are tested
                // against the full domain.
                return new List<Domain>(1) { Domain.Normal };
            }

            // Gaps whose scaled length is within Tolerance are dropped, so slivers between
            // adjacent connections are ignored.
            return Domain.CreateDifference(Domain.Normal, domains).Where(d => d.Size * member.Length > Tolerance).OrderBy(d => d.Min).ToList();
        }

        private Domain GetConnectionDomain(Member m, Connection c)
        {
            var eleLocs = c.GetBoundingPoints().Select(m.Axis.ParameterAtPoint);

            if (!eleLocs.Any())
            {
                return null;
            }

            return new Domain(eleLocs);
        }
    }
}
