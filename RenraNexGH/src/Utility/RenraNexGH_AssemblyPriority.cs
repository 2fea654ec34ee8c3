/*
 * Grasshopper loading hook for the assembly that always tells Grasshopper to proceed with loading
 * it.
 */
using Grasshopper;
using Grasshopper.Kernel;

namespace RenraNexGH.Utility
{
    public class RenraNexGH_AssemblyPriority : GH_AssemblyPriority
    {
        public override GH_LoadingInstruction PriorityLoad()
        {
            return GH_LoadingInstruction.Proceed;
        }
    }
}
