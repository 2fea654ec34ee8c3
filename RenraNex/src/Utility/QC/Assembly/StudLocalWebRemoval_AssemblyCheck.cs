/*
 * Checks how much web is left around each removal span. A window of CheckSize is centred on every
 * span from the base class, and the parts of that window outside all removal spans are summed. The
 * window fails when that remainder, as a fraction of CheckSize, falls below MinPercent.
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
using STUDIO.Core.Geometry.Units;

namespace RenraNex.Utility.QC.Assembly
{
    public class StudLocalWebRemoval_AssemblyCheck : StudWebRemovalAssemblyCheckBase
    {
        public override string Name => "Local Web Removal";

        public double MinPercent { get; set; }
        public double CheckSize { get; set; }

        public StudLocalWebRemoval_AssemblyCheck(double minPercent, double checkSize)
        {
            MinPercent = minPercent;
            CheckSize = checkSize;
        }

        public override HealthCheckResult Check(IAssembly assembly)
        {
            var webRemovalDomains = GetWebRemovalDomains(assembly);
            var checkDomains = CreateCheckDomains(webRemovalDomains);
            return GetResult(webRemovalDomains, checkDomains);
        }

        private HealthCheckResult GetResult(List<(Domain, List<Member>)> webRemovalDomains, List<(Domain, List<Member>)> checkDomains)
        {
            var badDomains = new List<(Domain, List<Member>)>();
            var message = new StringBuilder();
            // The header is built up front but only returned when some window fails.
            message.AppendLine($"The following areas have local web removal that exceeds the maximum of {System.Math.Round(MinPercent * 100)}%:");
            foreach (var domain in checkDomains)
            {
                // Every removal span is subtracted, not just the one the window is centred on, so
                // neighbouring notches also reduce the remaining web.
                var intersectingSum = Domain.CreateDifference(domain.Item1, webRemovalDomains.Select(d => d.Item1)).Select(d => d.Size).Sum();
                // Example: CheckSize 12 and a single span [10, 14] give the window [6, 18] with 8
                // remaining, a fraction of 0.67, which passes a MinPercent of 0.5.
                var percent = intersectingSum / CheckSize;
                if (percent < MinPercent)
                {
                    badDomains.Add(domain);
                    message.AppendLine($"Percent: {System.Math.Round(percent * 100)}%; Members: {string.Join(",", domain.Item2.Select(m => m.Name))}");
                }
            }
            var success = !badDomains.Any();
            return new HealthCheckResult(success, success ? "Test passed" : message.ToString());
        }

        private List<(Domain, List<Member>)> CreateCheckDomains(List<(Domain, List<Member>)> webRemovalDomains)
        {
            var checkDomains = new List<(Domain, List<Member>)>();

            foreach (var tuple in webRemovalDomains)
            {
                // The window is centred on the span's midpoint and shares the span's member list.
                var newDomain = new Domain((tuple.Item1.Min + tuple.Item1.Max) / 2 - CheckSize / 2, (tuple.Item1.Min + tuple.Item1.Max) / 2 + CheckSize / 2);
                checkDomains.Add((newDomain, tuple.Item2));
            }
            return checkDomains;
        }
    }
}
