// Records every step of a CSPSolver search (for inspection while debugging).
namespace STUDIO.Core.Algorithms.Csp.State
{
    public class SolverStateRecorder
    {
        /// <summary>
        /// One entry per StepTaken event, in the order raised; this class never clears it.
        /// </summary>
        public List<StateStep> Steps { get; } = new List<StateStep>();

        /// <summary>
        /// Subscribing twice adds the handler twice, so each step is recorded twice until one
        /// Unsubscribe removes one copy.
        /// </summary>
        public void Subscribe(CSPSolver solver) => solver.StepTaken += OnStep;

        public void Unsubscribe(CSPSolver solver) => solver.StepTaken -= OnStep;

        private void OnStep(IProblem problem, Assignment assignment) =>
            Steps.Add(new StateStep(assignment, problem.Variables));
    }

    /// <summary>
    /// Pairs an event's assignment with the problem's variable list.
    /// </summary>
    public class StateStep
    {
        public StateStep(Assignment assignment, IReadOnlyList<IVariable> variables)
        {
            Assignment = assignment;
            Variables = variables;
        }

        public Assignment Assignment { get; }

        public IReadOnlyList<IVariable> Variables { get; }
    }
}
