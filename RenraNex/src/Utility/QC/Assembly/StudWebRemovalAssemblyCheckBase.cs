/*
 * Maps punch operations on stud members onto one running coordinate along an assembly, for checks
 * that judge how much web is cut away. Members are placed end to end in GetMembers order. Each
 * punch named in WebRemovePunchNames becomes a span of the machine's punch length, centred on its
 * location, and UnionDomains joins spans that intersect.
 */
using RenraNex.Assemblies;
using RenraNex.Members;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Constants;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Stud.Machines;
using RenraNex.Stud.MemberTypes;

namespace RenraNex.Utility.QC.Assembly
{
    public abstract class StudWebRemovalAssemblyCheckBase : AssemblyCheck
    {
        /// <summary>
        /// Only these punch names count as removing web; names the machine lacks are ignored.
        /// </summary>
        public List<string> WebRemovePunchNames { get; set; } = new()
        {
            "EndTruss",
            "Notch",
        };

        protected List<(Domain, List<Member>)> GetWebRemovalDomains(IAssembly assembly)
        {
            var webRemovalDomains = new List<(Domain, List<Member>)>();
            // This is the running offset; only stud members on a StudMachine advance it, so other
            // members take no length on this axis.
            var currentPosition = 0.0;
            foreach (var member in assembly.GetMembers())
            {
                if (member.MemberType is StudMemberType studMemberType && studMemberType.Machine is StudMachine studMachine)
                {
                    var punchNameToLength = GetRemovalPunchLengths(studMachine);
                    foreach (var operation in member.Operations)
                    {
                        if (punchNameToLength.TryGetValue(operation.Name, out var punchLength))
                        {
                            // Location is a fraction of member length; for example, a notch 3 long
                            // at 0.5 on the second of two 96-long studs spans [142.5, 145.5].
                            var punchCenter = currentPosition + operation.Location * member.Length;
                            var webRemovalDomain = new Domain(punchCenter - punchLength / 2, punchCenter + punchLength / 2);
                            webRemovalDomains.Add((webRemovalDomain, new List<Member>() { member }));
                        }
                    }
                    currentPosition += member.Length;
                }
            }
            return webRemovalDomains;
        }

        private Dictionary<string, double> GetRemovalPunchLengths(StudMachine studMachine)
        {
            var punchNameToLength = new Dictionary<string, double>();
            foreach (var name in WebRemovePunchNames)
            {
                var punchType = studMachine.GetOperation(name);
                if (punchType != null)
                {
                    // Entries are keyed by the machine's own name for the punch, which is what
                    // operations are matched against; Dictionary.Add throws if two listed names
                    // resolve to the same punch name.
                    punchNameToLength.Add(punchType.Name, punchType.GetLength());
                }
            }
            return punchNameToLength;
        }

        /// <summary>
        /// Union intersecting domains into one domain that contains all members
        /// </summary>
        /// <param name="domains"></param>
        /// <returns></returns>
        protected List<(Domain, List<Member>)> UnionDomains(List<(Domain, List<Member>)> domains)
        {
            // Each incoming span keeps absorbing existing groups it intersects until none remain,
            // so a span bridging two groups joins them together.
            var unionedDomains = new List<(Domain, List<Member>)>();
            foreach (var domain in domains)
            {
                (Domain, List<Member>) merged = (domain.Item1, new List<Member>(domain.Item2));
                bool foundIntersection;
                do
                {
                    foundIntersection = false;
                    foreach (var unionedDomain in unionedDomains)
                    {
                        if (unionedDomain.Item1.DoesIntersect(merged.Item1))
                        {
                            // Changing the list ends this enumeration, so the break must follow
                            // it, and the do-while then starts a fresh scan.
                            unionedDomains.Remove(unionedDomain);
                            // Example: with groups [0, 2] and [5, 7], a new span [1, 6] absorbs
                            // the first to become [0, 6], then the second to give [0, 7]; a member
                            // appears more than once if it has several punches.
                            merged = (Domain.CreateUnion(new Domain[] { unionedDomain.Item1, merged.Item1 }).First(),
                                merged.Item2.Concat(unionedDomain.Item2).ToList());
                            foundIntersection = true;
                            break;
                        }
                    }
                } while (foundIntersection);
                unionedDomains.Add(merged);
            }
            return unionedDomains;
        }
    }
}
