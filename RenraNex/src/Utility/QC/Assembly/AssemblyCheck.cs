/*
 * Base type for assembly checks: each gives a name and judges one assembly.
 */
using RenraNex.Assemblies;

namespace RenraNex.Utility.QC.Assembly
{
    public abstract class AssemblyCheck : IHealthChecker<IAssembly>
    {
        public abstract string Name { get; }
        public abstract HealthCheckResult Check(IAssembly assembly);
    }
}
