/*
 * Grasshopper load hook for this assembly that only lets loading proceed, with no setup first.
 */
using Grasshopper.Kernel;

namespace RenraNex.GH.Utility
{
    public class RenraNexGH_AssemblyPriority : GH_AssemblyPriority
    {
        public override GH_LoadingInstruction PriorityLoad()
        {
            return GH_LoadingInstruction.Proceed;
        }
    }
}
