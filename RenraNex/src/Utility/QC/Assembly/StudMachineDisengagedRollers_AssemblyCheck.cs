/*
 * Flags groups of members whose merged web-removal domains would disengage too many machine
 * rollers. Check merges the domains from the base class and hands each one, with its members, to
 * CreateResult. There a row of NumRollers equally spaced rollers is placed at each domain's start,
 * then at its end, and the rollers falling in that domain or a later one are counted. Domains
 * where the count exceeds half the rollers fail, and their member names form the message.
 */
#region Using Statements
using RenraNex.Members;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Assemblies;
using STUDIO.Core.Interfaces;

using System;
using System.Text;
using STUDIO.Core.Geometry;
#endregion

namespace RenraNex.Utility.QC.Assembly
{
    public class StudMachineDisengagedRollers_AssemblyCheck : StudWebRemovalAssemblyCheckBase
    {
        public override string Name => "Disengaged Rollers";

        /// <summary>
        /// The failure threshold is NumRollers / 2 with integer division, so 5 or 4 rollers both
        /// fail at 3 or more disengaged.
        /// </summary>
        public int NumRollers { get; set; }
        public double RollerSpacing { get; set; }

        public StudMachineDisengagedRollers_AssemblyCheck (int numRollers, double rollerSpacing)
        {
            NumRollers = numRollers;
            RollerSpacing = rollerSpacing;
        }

        public override HealthCheckResult Check (IAssembly assembly)
        {
            List<Tuple<Domain, List<Member>>> overlaps = UnionDomains(GetWebRemovalDomains(assembly)).Select(t => Tuple.Create(t.Item1, t.Item2)).ToList();

            return CreateResult(overlaps.ToList());
            
        }

        private HealthCheckResult CreateResult (List<Tuple<Domain, List<Member>>> domains)
        {
            List<Tuple<Domain, List<Member>>> failedDomains = new List<Tuple<Domain, List<Member>>>();

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("The following sets of members result in a roller disengagement error:");

            for (int i = 0; i < domains.Count; i++)
            {
                Tuple<Domain, List<Member>> domain = domains[i];
                // Despite the name, this takes domain i and every domain after it, not the ones
                // before it.
                List<Tuple<Domain,List<Member>>> preceedingDomains = domains.GetRange (i, domains.Count - i);

                // The end is tested only when the start passes, so a domain is listed at most
                // once.
                if (GetNumRollersDisengagedAtLocation (domain.Item1.Start,preceedingDomains.Select (p => p.Item1).ToList ()) > NumRollers / 2)
                {
                    failedDomains.Add (domain);
                    stringBuilder.AppendLine ($"Members: " + string.Join (",", domain.Item2.Select (m=>m.Name)));
                }
                else
                if (GetNumRollersDisengagedAtLocation (domain.Item1.End, preceedingDomains.Select (p => p.Item1).ToList ()) > NumRollers / 2)
                {
                    failedDomains.Add (domain);
                    stringBuilder.AppendLine ($"Members: " + string.Join (",", domain.Item2.Select (m => m.Name)));
                }
            }

            bool result = !failedDomains.Any ();

            // With no failures the message is just "Test passed"; otherwise it is the header plus
            // one member-name line per failed domain.
            return new HealthCheckResult (result, result ? "Test passed" : stringBuilder.ToString ());
        }

        /// <summary>
        /// Given a location counts the number of rollers disengaged
        /// </summary>
        /// <param name="location"></param>
        /// <param name="domains"></param>
        /// <returns></returns>
        private int GetNumRollersDisengagedAtLocation (double location, List<Domain> domains)
        {
            //get equally spaced locations of the rollers
            List<double> rollerLocations = GetRollerLocations (location);

            //the number of disengaged rollers
            int numDisengagedRollers = 0;

            // Each roller counts at most once, at the first remaining domain that contains it,
            // even if several domains overlap that point.
            foreach (double x in rollerLocations)
            {
                for (int i = 0; i < domains.Count; i++)
                {
                    //next check the rollers  
                    //is the roller location inside of the domain
                    if (domains[i].TestNumberInclusion (x, double.NaN) > 0)
                    {
                        // Later rollers search only from the matching domain onward; the trimmed
                        // list is a new local copy, so the caller's list is unchanged.
                        numDisengagedRollers++;

                        //remove the domains we passed already
                        domains = domains.GetRange (i, domains.Count - i);
                        break;
                    }
                }
            }
            return numDisengagedRollers;
        }

        /// <summary>
        /// Get the roller locations from the current locations
        /// </summary>
        /// <param name="currentLocation"></param>
        /// <returns></returns>
        private List<double> GetRollerLocations (double currentLocation)
        {
            List<double> result = new List<double> ();

            for (int i = 0; i < NumRollers; i++)
            {
                // Example: location 100, spacing 10 and 5 rollers give 100, 110, 120, 130, 140, so
                // the first roller sits at the location itself.
                result.Add (currentLocation + RollerSpacing * i);
            }

            return result;
        }

    }
}
