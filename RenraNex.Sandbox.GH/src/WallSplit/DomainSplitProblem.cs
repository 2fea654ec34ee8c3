/*
 * Searches over one-dimensional spaces, where a state is a space with children. Expansion is
 * delegated to the injected action. The heuristic scores a state by the leftover length that the
 * smallest prototype cannot fill. A state counts as complete once the action yields no successor.
 */
using STUDIO.Core.Algorithms.Search;
using STUDIO.Core.Geometry;
using STUDIO.Core.Conditions;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Sandbox.GH.WallSplit
{
    public class DomainSplitProblem : ISearchProblem<ISpace1d>
    {
        public ISpace1d InitialState { get; }
        public IRule<ISpace1d> Rule { get; }
        public IAction<ISpace1d> Action { get; }
        private IEnumerable<ISpace1d> _prototypes;

        public DomainSplitProblem(ISpace1d initialState, IEnumerable<ISpace1d> prototypes, IRule<ISpace1d> rule, IAction<ISpace1d> action)
        {
            this.InitialState = initialState;
            // Copied into a list so the heuristic reads a fixed set even if the caller's sequence
            // changes or is lazy.
            this._prototypes = new List<ISpace1d>(prototypes);
            this.Rule = rule;
            this.Action = action;
        }

        public double Heuristic(ISpace1d state)
        {
            // Throws InvalidOperationException when no prototypes were given, since First needs an
            // element.
            Domain smallestType = _prototypes.Select(p => p.Domain).OrderBy(d => d.Size).First();

            Domain total = state.Domain;
            List<Domain> childDomains = Domain.CreateUnion(state.Children.Select(c => c.Domain));

            // Example: total size 10, child sizes summing to 3 and smallest prototype 2 give (10 -
            // 3) % 2 = 1.
            return (total.Size - childDomains.Sum(d => d.Size)) % smallestType.Size; //Gets the minimum amount that won't be given to a child
        }


        public bool IsComplete(ISpace1d state)
        {
            return !Action.Expand(state).Any();
        }
    }
}
