using System.Collections.Generic;
using System.Linq;
using RenraNex.Members;
using STUDIO.Core.Conditions;

namespace RenraNex.Stud.Functions.AdjacencyOrdering
{
    /// <summary>
    /// Describes the directional placement relationship that may occur between two element types.
    /// Encoded as a pair of conditions — one applying to the element on the left (first position),
    /// one applying to the element on the right (second position).
    ///
    /// Both conditions are evaluated by the solver. For non-directional pair bonuses,
    /// the two conditions will typically be mirror images of each other and the solver will
    /// evaluate both orientations when computing the placement score between two elements,
    /// effectively producing symmetry.
    /// </summary>
    public sealed class AdjacencyRule
    {
        /// <summary> Optional human-readable name for debugging / diagnostics. </summary>
        public string Name { get; }

        /// <summary> Condition that must hold for the element placed in the LEFT slot. </summary>
        public ICondition<Member> LeftCondition { get; }

        /// <summary> Condition that must hold for the element placed in the RIGHT slot. </summary>
        public ICondition<Member> RightCondition { get; }

        /// <summary>
        /// Additional weight contributed to the total sequence score each time this pair-rule
        /// is satisfied by an adjacent (left, right) element pair.
        /// A higher weight makes this rule dominate less-confident bonuses.
        /// </summary>
        public int Weight { get; }

        public AdjacencyRule(string name, ICondition<Member> leftCondition, ICondition<Member> rightCondition, int weight)
        {
            Name = name;
            LeftCondition = leftCondition;
            RightCondition = rightCondition;
            Weight = weight;
        }
    }

    /// <summary>
    /// Accepts a flat list of members and an ordered set of AdjacencyRules. Returns a reordered
    /// list of the same members that maximises the total weight of satisfied AdjacencyRules.
    ///
    /// This is a travelling-salesman-path-style optimisation over N! possible permutations,
    /// but because N is expected to be small (a handful of elements per joint group), a
    /// greedy construction followed by or-opt local improvement is sufficient
    /// and fast. For larger N the existing nodes should be split into sub-groups upstream
    /// before this solver is invoked.
    /// </summary>
    public sealed class AdjacencySolver
    {
        private readonly IReadOnlyList<AdjacencyRule> _rules;

        /// <summary>
        /// When true the solver may also mark members as flipped if that improves the
        /// sequence score. Default false so no member is reported as flipped unless the
        /// caller opts in.
        /// </summary>
        public bool AllowFlip { get; set; } = false;

        public AdjacencySolver(IEnumerable<AdjacencyRule> rules)
        {
            _rules = rules.ToList();
        }

        /// <summary>
        /// Produces a new list containing the same members as <paramref name="members"/>,
        /// each paired with its flip flag, reordered so that the weight of satisfied
        /// AdjacencyRules is maximised.
        /// </summary>
        public List<(Member Member, bool Flip)> Solve(IEnumerable<Member> members)
        {
            var list = members.ToList();
            int n = list.Count;

            // Trivial sequences cannot benefit from reordering.
            if (n <= 1)
                return list.Select(m => (m, false)).ToList();

            // With flipping on, the node indices run from 0 to 2n-1. Node k+n is member k flipped,
            // and the result decodes each index with % n and >= n.
            int nodeCount = AllowFlip ? 2 * n : n;
            var scores = BuildScores(list, n, nodeCount);

            int[] best = null;
            int bestScore = int.MinValue;

            // Greedy runs from every start node, and the best one seeds local search. This costs
            // O(nodeCount^2 * n) per start, which is fine only for small groups.
            for (int start = 0; start < nodeCount; start++)
            {
                var seq = GreedyFrom(start, n, nodeCount, scores);
                var score = SequenceScore(seq, scores);

                if (score > bestScore)
                {
                    best = seq;
                    bestScore = score;
                }
            }

            // Or-opt runs before flip-opt, and only flip-opt tries out the flipped twin of a
            // member that is already in the sequence.
            best = OrOpt(best, n, scores, ref bestScore);

            if (AllowFlip)
                best = FlipOpt(best, n, scores, ref bestScore);

            return best.Select(node => (list[node % n], node >= n)).ToList();
        }

        private int[,] BuildScores(List<Member> list, int n, int nodeCount)
        {
            var score = new int[nodeCount, nodeCount];
            for (int a = 0; a < nodeCount; a++)
            {
                for (int b = 0; b < nodeCount; b++)
                {
                    // Skips the pairing of a member with itself, and also with its own flipped
                    // twin, which leaves that score at 0.
                    if (a % n == b % n) continue; // Forbid A->A and A'->A'
                    bool aFlipped = a >= n;
                    bool bFlipped = b >= n;
                    var left = list[a % n];
                    var right = list[b % n];

                    foreach (var rule in _rules)
                    {
                        // If an element is flipped, its "Left" behaves like a "Right". 
                        // Otherwise it uses "Left". Same for the neighbor on the right.
                        var leftNeighborCond = aFlipped ? rule.RightCondition : rule.LeftCondition;
                        // A flipped right member swaps its condition in the same way, so a rule
                        // can match with its sides exchanged.
                        var rightNeighborCond = bFlipped ? rule.LeftCondition : rule.RightCondition;

                        if (leftNeighborCond.Check(left) && rightNeighborCond.Check(right))
                            score[a, b] += rule.Weight;
                    }
                }
            }
            return score;
        }

        /// <summary>
        /// Constructs a sequence starting at <paramref name="start"/> by repeatedly choosing
        /// the unvisited node that maximises the pair bonus with the previously chosen node.
        /// If AllowFlip is true, a node and its flipped counterpart (x and x+N) 
        /// are treated as mutually exclusive.
        /// </summary>
        private static int[] GreedyFrom(int start, int n, int nodeCount, int[,] scores)
        {
            var visited = new bool[nodeCount];
            var seq = new int[n];

            seq[0] = start;
            MarkVisited(start, n, nodeCount, visited);

            for (int i = 1; i < n; i++)
            {
                int prev = seq[i - 1];
                // A candidate always exists while i < n, because each step marks exactly one
                // member, along with its twin when flips are on.
                int bestNeighbor = -1;
                int bestGain = int.MinValue;

                for (int candidate = 0; candidate < nodeCount; candidate++)
                {
                    if (visited[candidate]) continue;
                    // On ties the lowest index wins, so the result is deterministic.
                    if (scores[prev, candidate] > bestGain)
                    {
                        bestGain = scores[prev, candidate];
                        bestNeighbor = candidate;
                    }
                }

                seq[i] = bestNeighbor;
                MarkVisited(bestNeighbor, n, nodeCount, visited);
            }

            return seq;
        }

        private static void MarkVisited(int node, int n, int nodeCount, bool[] visited)
        {
            visited[node] = true;
            int counterpart = node >= n ? node - n : node + n;
            // When flips are off, node+n falls outside the array, so only the node itself is
            // marked.
            if (counterpart < nodeCount) visited[counterpart] = true;
        }

        /// <summary>
        /// Or-opt: move a single element to any other position and keep the move if it helps.
        /// </summary>
        private static int[] OrOpt(int[] seq, int n, int[,] scores, ref int currentScore)
        {
            bool improved = true;

            while (improved)
            {
                improved = false;

                for (int i = 0; i < seq.Length; i++)
                {
                    int element = seq[i];
                    var without = new int[seq.Length - 1];

                    int w = 0;
                    for (int k = 0; k < seq.Length; k++)
                        if (k != i)
                            without[w++] = seq[k];

                    // The target is the element's position in the new sequence, and the other
                    // elements keep their order.
                    for (int target = 0; target < seq.Length; target++)
                    {
                        if (target == i) continue;

                        var candidate = new int[seq.Length];

                        int cidx = 0;
                        for (int k = 0; k < seq.Length; k++)
                            candidate[k] = (k == target) ? element : without[cidx++];

                        int candidateScore = SequenceScore(candidate, scores);

                        // Only strict improvement is accepted, and the score is bounded, so the
                        // loop ends. The scan restarts from the front after each accepted move
                        // (first improvement).
                        if (candidateScore > currentScore)
                        {
                            seq = candidate;
                            currentScore = candidateScore;
                            improved = true;
                            break;
                        }
                    }

                    if (improved)
                        break;
                }
            }

            return seq;
        }

        /// <summary>
        /// Tries flipping every element in the sequence independently and accepts a flip
        /// only when it raises the total score. Only performed when AllowFlip is true.
        /// </summary>
        private static int[] FlipOpt(int[] seq, int n, int[,] scores, ref int currentScore)
        {
            bool improved = true;
            while (improved)
            {
                improved = false;
                for (int i = 0; i < seq.Length; i++)
                {
                    var candidate = (int[])seq.Clone();
                    // Swaps the node for its twin, which keeps each member used exactly once.
                    candidate[i] = (seq[i] >= n) ? seq[i] - n : seq[i] + n;
                    int candidateScore = SequenceScore(candidate, scores);
                    if (candidateScore > currentScore)
                    {
                        seq = candidate;
                        currentScore = candidateScore;
                        improved = true;
                        break;
                    }
                }
            }
            return seq;
        }

        /// <summary>
        /// Sums only the adjacent pairs in order, so a sequence of one element scores 0.
        /// </summary>
        private static int SequenceScore(int[] seq, int[,] scores)
        {
            int total = 0;
            for (int i = 0; i < seq.Length - 1; i++)
                total += scores[seq[i], seq[i + 1]];
            return total;
        }
    }
}
