/*
 * Fails an assembly when merged web-removal spans along its stud members grow longer than
 * MaxRemoval. Spans from the base class are unioned where they intersect, and each oversized group
 * is listed with its members, largest first.
 */
using RenraNex.Assemblies;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Logging;
using RenraNex.Members;
using System.Text;
using STUDIO.Core.Geometry;
using RenraNex.Operations;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Machines;

namespace RenraNex.Utility.QC.Assembly
{
    /// <summary>
    /// Assembly check that tests for bad webs notch adjacent to one another
    /// </summary>
    public class StudContinuousWebNotch_AssemblyCheck : StudWebRemovalAssemblyCheckBase
    {
        public override string Name => "Continuous Web Removal";

        public double MaxRemoval { get; set; }

        /// <summary>
        /// The default limit of 4 is in the same length units as the member lengths.
        /// </summary>
        public StudContinuousWebNotch_AssemblyCheck(double maxRemoval = 4)
        {
            MaxRemoval = maxRemoval;
        }

        public override HealthCheckResult Check(IAssembly assembly)
        {
            var webRemovalDomains = GetWebRemovalDomains(assembly);
            // The test is strict: notches [10, 13] and [12, 16] merge to [10, 16], whose size of 6
            // fails a limit of 4, while a merged size of exactly 4 passes.
            var badDomains = UnionDomains(webRemovalDomains).Where(d => d.Item1.Size > MaxRemoval).ToList();
            var message = CreateMessage(badDomains);
            return new HealthCheckResult(!badDomains.Any(), message);
        }

        private string CreateMessage(List<(Domain, List<Member>)> badDomains)
        {
            var message = new StringBuilder();
            if (!badDomains.Any())
            {
                return "Test passed";
            }
            message.AppendLine("The following areas have continuous web removal that exceeds the maximum allowable amount:");
            foreach (var badDomain in badDomains.OrderByDescending(d => d.Item1.Size))
            {
                message.AppendLine($"Size: {badDomain.Item1.Size}, Members: {string.Join(",", badDomain.Item2.Select(m => m.Name))}");
            }
            return message.ToString();
        }
    }
}
