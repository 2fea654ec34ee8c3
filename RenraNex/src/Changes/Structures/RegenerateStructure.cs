/*
 * Reruns the structure solver and rebuilds component details, with each step switched on
 * separately. Both steps run by default, solving first.
 */
using RenraNex.Assemblies;
using RenraNex.Model.Solver;
using RenraNex.Structures;
using STUDIO.Core.Algorithms.Csp.State;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using RenraNex.Connections;
using RenraNex.Model;

namespace RenraNex.Changes.Structures
{
    public class RegenerateStructure : Change<Structure>
    {
        public bool Solve { get; set; }
        public bool RegenerateDetails { get; set; }

        public RegenerateStructure(bool solve = true, bool regenerateDetails = true)
        {
            Solve = solve;
            RegenerateDetails = regenerateDetails;
        }

        public override void Apply(Structure value)
        {
            if (Solve)
            {
                SolverStateRecorder recorder = null;
                // A null recorder is passed by reference, and the third argument is passed as
                // false.
                ContextSolver.Solve(value, ref recorder, false);
            }
            // Runs after solving when both flags are set, so components are rebuilt from the
            // solved state.
            if (RegenerateDetails) ContextSolver.RegenerateComponents(value);
        }
    }
}
