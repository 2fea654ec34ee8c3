/*
 * Contract for a check that judges a whole sequence of members and returns a single
 * HealthCheckResult.
 */
using RenraNex.Members;
using System.Collections.Generic;

namespace RenraNex.Utility.QC.Assembly
{
    public interface IMemberListCheck
    {
        HealthCheckResult Check(IEnumerable<Member> members);
    }
}
