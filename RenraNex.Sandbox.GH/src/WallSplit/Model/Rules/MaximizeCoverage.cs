/*
 * Scores a space by its direct children only, 0.1 each, so three placed children give a feasible
 * score of 0.3.
 */
using STUDIO.Core.Algorithms.Search;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect.Results;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Sandbox.GH.WallSplit.Model.Rules
{
    public class MaximizeCoverage : IRule<ISpace1d>
    {
        public Score Evaluate(ISpace1d state)
        {
            return Score.Feasible(state.Children.Count * 0.1);
        }
    }
}
