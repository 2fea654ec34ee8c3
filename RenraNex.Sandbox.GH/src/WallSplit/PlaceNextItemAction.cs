/*
 * Generates successor states by placing one copy of a prototype into each free gap of the current
 * space that is long enough. Successors come lazily, prototype first, then gap.
 */
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using STUDIO.Core.Algorithms.Search;
using STUDIO.Core.Conditions;

namespace RenraNex.Sandbox.GH.WallSplit
{
    public sealed class PlaceNextItemAction : IAction<ISpace1d>
    {
        private readonly IReadOnlyList<ISpace1d> _prototypes;
        private readonly ICondition<ISpace1d> _blockedCondition;

        public PlaceNextItemAction(IEnumerable<ISpace1d> prototypes, ICondition<ISpace1d> blockedCondition)
        {
            _prototypes = new List<ISpace1d>(prototypes);
            _blockedCondition = blockedCondition;
        }

        public IEnumerable<ISpace1d> Expand(ISpace1d current)
        {
            // Gaps are what Domain.CreateDifference returns for the parent domain against every
            // child domain; this runs when enumeration starts, not when Expand is called.
            List<Domain> freeSpaces =
                Domain.CreateDifference(
                    current.Domain,  
                    current.Children.Select(s => s.Domain));  

            foreach (ISpace1d prototype in _prototypes)
            {
                foreach (Domain freeSpace in freeSpaces.Where(f => f.Size >= prototype.Domain.Size))
                {
                    // Duplicated so the translation below never moves the stored prototype; e.g.
                    // prototype [2,5] into gap [10,20] is shifted by 8 to [10,13].
                    ISpace1d child = prototype.Duplicate();
                    child.Transform(Transform1d.CreateTranslation(freeSpace.Min - prototype.Domain.Min));

                    yield return current.WithChild(child);
                }
            }
        }
    }
}
