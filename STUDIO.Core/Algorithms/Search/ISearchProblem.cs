// State-space search problem: start state, successor action, scoring rule and heuristic.
namespace STUDIO.Core.Algorithms.Search
{
    public interface ISearchProblem<T>
    {
        T InitialState { get; }

        IRule<T> Rule { get; }

        IAction<T> Action { get; }

        // Estimated remaining cost from the state (lower is closer to a goal).
        double Heuristic(T state);

        bool IsComplete(T state);
    }

    public interface IRule<T>
    {
        Score Evaluate(T state);
    }

    public interface IAction<T>
    {
        IEnumerable<T> Expand(T state);
    }

    // Result of a rule: infeasible states are pruned; feasible ones carry a value (higher is better).
    public sealed class Score
    {
        private Score(bool isFeasible, double value)
        {
            IsFeasible = isFeasible;
            Value = value;
        }

        public bool IsFeasible { get; }

        public double Value { get; }

        public static Score Feasible(double value) => new Score(true, value);

        public static Score Infeasible { get; } = new Score(false, double.NegativeInfinity);

        public override string ToString() => IsFeasible ? $"Feasible({Value})" : "Infeasible";
    }
}
