// Best-first (A*) search. A state's cost is f = Heuristic(state) - Rule score, so higher scores and
// lower remaining estimates are expanded first; infeasible states are dropped. The first complete
// state taken from the open list is returned; when maxIterations expansions pass without one (or
// the open list runs dry), the best-scoring state seen is returned.
namespace STUDIO.Core.Algorithms.Search
{
    public class AStarSolver<T>
    {
        private readonly int _maxIterations;

        public AStarSolver(int maxIterations)
        {
            _maxIterations = maxIterations;
        }

        public T Solve(ISearchProblem<T> problem)
        {
            var open = new Heap();
            long order = 0;
            // Falls back to the initial state, even when that state is infeasible and no feasible
            // state is ever found.
            T best = problem.InitialState;
            double bestScore = double.NegativeInfinity;

            // Scores a state once; null or infeasible scores mean the state is neither kept as
            // best nor queued. Example: heuristic 3 and score 5 give cost -2, which pops before
            // heuristic 1 and score 2 at cost -1.
            void Push(T state)
            {
                var score = problem.Rule.Evaluate(state);
                if (score == null || !score.IsFeasible)
                    return;
                // Strictly greater, so on equal scores the first state seen stays best.
                if (score.Value > bestScore)
                {
                    best = state;
                    bestScore = score.Value;
                }
                // The counter makes equal costs pop in the order they were pushed.
                open.Push(problem.Heuristic(state) - score.Value, order++, state);
            }

            Push(problem.InitialState);

            // Each pass pops one state, so a limit of zero or less returns best without any
            // expansion.
            for (int iteration = 0; iteration < _maxIterations && open.Count > 0; iteration++)
            {
                var state = open.Pop();
                // Completeness is tested on pop, not on push, so a complete state is returned only
                // when its cost brings it to the top.
                if (problem.IsComplete(state))
                    return state;
                foreach (var next in problem.Action.Expand(state))
                    Push(next);
            }

            return best;
        }

        // Binary min-heap on (cost, insertion order).
        private class Heap
        {
            private readonly List<(double Cost, long Order, T State)> _items = new List<(double, long, T)>();

            public int Count => _items.Count;

            public void Push(double cost, long order, T state)
            {
                _items.Add((cost, order, state));
                // Sift up: the new item climbs while it ranks below its parent.
                int i = _items.Count - 1;
                while (i > 0)
                {
                    int parent = (i - 1) / 2;
                    if (!Less(i, parent))
                        break;
                    Swap(i, parent);
                    i = parent;
                }
            }

            /// <summary>
            /// Needs a non-empty heap, since the first line reads index 0; Solve calls it only
            /// while Count is positive.
            /// </summary>
            public T Pop()
            {
                var top = _items[0];
                var last = _items[_items.Count - 1];
                _items.RemoveAt(_items.Count - 1);
                if (_items.Count > 0)
                {
                    // The last item takes the root and sinks, swapping with its smaller child
                    // until neither child ranks below it.
                    _items[0] = last;
                    int i = 0;
                    while (true)
                    {
                        int l = 2 * i + 1, r = l + 1, m = i;
                        if (l < _items.Count && Less(l, m)) m = l;
                        if (r < _items.Count && Less(r, m)) m = r;
                        if (m == i)
                            break;
                        Swap(i, m);
                        i = m;
                    }
                }
                return top.State;
            }

            /// <summary>
            /// Orders by cost, then by insertion order; each push gets a different order, so two
            /// items never tie fully.
            /// </summary>
            private bool Less(int a, int b) =>
                _items[a].Cost < _items[b].Cost || (_items[a].Cost == _items[b].Cost && _items[a].Order < _items[b].Order);

            private void Swap(int a, int b) => (_items[a], _items[b]) = (_items[b], _items[a]);
        }
    }
}
