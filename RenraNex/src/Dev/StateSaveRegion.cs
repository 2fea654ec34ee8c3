/*
 * Records a snapshot after each region strategy runs, keyed by the strategy that just executed.
 * Each snapshot pairs the created structure with the duplicated region extents. The constructors
 * only forward to Region, and States fills up as AfterStrategyExecute is called.
 */
using System.Collections.Generic;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using RenraNex.Regions;
using PSub = STUDIO.Core.Geometry.Subdivision.PSub;
using Structure = RenraNex.Structures.Structure;

namespace RenraNex.Dev
{
    public class StateSaveRegion : Region
    {
        /// <summary>
        /// Holds at most one entry per strategy instance, which is used as the key.
        /// </summary>
        public Dictionary<IRegionStrategy, (Structure structure, PSub region)> States { get; private set; } = new();

        public StateSaveRegion(Asset<Recipe> recipe, PSub extents, STUDIO.Core.Geometry.Plane plane) : base(recipe, extents, plane) { }

        public StateSaveRegion(Asset<Recipe> recipe, Polyline boundary, IEnumerable<Polyline> openings) : base(recipe, boundary, openings) { }

        public StateSaveRegion(Asset<Recipe> recipe, Polygon boundary, IEnumerable<Polygon> openings, STUDIO.Core.Geometry.Plane plane) : base(recipe, boundary, openings, plane) { }
        public override void AfterStrategyExecute(IRegionStrategy strategy)
        {
            // Copies the structure so later strategies cannot change this snapshot; structure is
            // null when CreateStructure returns null.
            var structure = this.CreateStructure()?.DuplicateStructure();
            var state = (structure, this.Extents.Duplicate());
            // A strategy that runs again replaces its earlier snapshot instead of adding a second
            // entry.
            if (States.ContainsKey(strategy))
                States[strategy] = state;
            else
                States.Add(strategy, state);
        }
    }
}
