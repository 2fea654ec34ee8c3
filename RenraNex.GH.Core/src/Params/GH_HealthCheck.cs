/*
 * Wraps an AssemblyCheck so it can travel through Grasshopper parameters; a wrapper counts as
 * valid only while it holds a check, and its text form is the check's Name.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Utility.QC.Assembly;

namespace RenraNex.GH.Core.Params
{
    public class GH_HealthCheck : GH_Goo<AssemblyCheck>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "Health Check";
        public override string TypeDescription => "Health Check";
        public GH_HealthCheck()
        {
        }
        public GH_HealthCheck(AssemblyCheck healthCheck)
        {
            Value = healthCheck;
        }
        public override IGH_Goo Duplicate() => new GH_HealthCheck(Value);

        public override string? ToString() => Value.Name;
    }
}
