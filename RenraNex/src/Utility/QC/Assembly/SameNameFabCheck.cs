/*
 * Fails when members sharing a name differ in fabrication. Members are grouped by name, names used
 * once are skipped, and each remaining group is split by a fabrication comparer built from
 * Tolerance and ConsiderAssemblyOrientation; more than one resulting set means a conflict.
 */
using RenraNex.Members;
using STUDIO.Core.Geometry;
using RenraNex.Structures;
using System.Collections.Generic;
using RenraNex.Comparers.Members;
using System.Linq;

namespace RenraNex.Utility.QC.Assembly
{
    public class SameNameFabCheck : AssemblyCheck
    {
        public override string Name => "Same Name Fab Check";

        public double Tolerance { get; set; }
        public bool ConsiderAssemblyOrientation { get; set; }

        public SameNameFabCheck(double tolerance, bool considerAssemblyOrientation)
        {
            Tolerance = tolerance;
            ConsiderAssemblyOrientation = considerAssemblyOrientation;
        }

        public override HealthCheckResult Check(RenraNex.Assemblies.IAssembly assembly)
        {
            bool passed = true;
            string message = "";
            List<Point3d> problemMemberLocations = new List<Point3d>();

            MemberFabricationEqualityComparer comparer = new MemberFabricationEqualityComparer(Tolerance, false)
            { ConsiderAssemblyOrientation = ConsiderAssemblyOrientation };

            // Only names held by two or more members can conflict.
            foreach (var sameNameGroup in assembly.GetMembers().GroupBy(m => m.Name).Where(g => g.Count() > 1))
            {
                // Sets come from the comparer rather than exact equality, so Tolerance decides how
                // close two members must be to share a set.
                List<List<Member>> memberGroupsBySameFab = sameNameGroup.GroupBy(m => m, comparer).Select(g => g.ToList()).ToList();

                if (memberGroupsBySameFab.Count > 1)
                {
                    message += $"Members named '{sameNameGroup.First().Name}' include {memberGroupsBySameFab.Count} different fabrication sets: \n";
                    passed = false;
                    foreach (var memberGroup in memberGroupsBySameFab)
                    {
                        // Every member of a conflicting name is marked, not only those in the
                        // smaller sets.
                        problemMemberLocations.AddRange(memberGroup.Select(m => m.Axis.PointAtParameter(0.5))); //using midspan of the member
                        message += "Set: " + string.Join(", ", memberGroup.Select(m => m.Id)) + "\n";
                    }
                }
            }

            if (passed)
            {
                // A pass carries no locations.
                return new HealthCheckResult(true, "Test passed");
            }
            return new HealthCheckResult(false, message) { Locations = problemMemberLocations };
        }
    }

}
