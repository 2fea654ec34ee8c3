/*
 * Adapts generators that work on one kind of subdivision component so they serve a whole region. A
 * selector picks which components of a region to use. A generator for that component kind and a
 * condition over components come with it.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Subdivision;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Regions.Utility
{
    public class RegionFaceRayGenerator : RegionRayGenerator<Face2d> 
    {
        /// <summary>
        /// Selects only the bounded faces of the extents, so the unbounded outer face is left out.
        /// </summary>
        public RegionFaceRayGenerator(IRayGenerator<Face2d> generator, ICondition<Face2d> condition = null) 
            : base(region => region.Extents.Faces.Where(f => !f.IsUnbounded),
                  generator, condition) { }
    }
    public class RegionEdgeRayGenerator : RegionRayGenerator<HalfEdge2d>
    {
        /// <summary>
        /// Selects every half-edge of the extents without filtering; the condition can still narrow
        /// them.
        /// </summary>
        public RegionEdgeRayGenerator(IRayGenerator<HalfEdge2d> generator, ICondition<HalfEdge2d> condition = null)
            : base(region => region.Extents.HalfEdges,
                  generator, condition)
        { }
    }

    public class RegionPSubRayGenerator : RegionRayGenerator<PSub>
    {
        /// <summary>
        /// Treats the region's whole extents as a single component.
        /// </summary>
        public RegionPSubRayGenerator(IRayGenerator<PSub> generator, ICondition<PSub> condition = null)
            : base(region => new[] { region.Extents },
                  generator,
                  condition)
        { }
    }
    public class RegionRayGenerator<TComponent> : RayGenerator<Region>
    {
        /// <summary>
        /// Maps a region to the components it supplies; set once and required.
        /// </summary>
        private readonly Func<Region, IEnumerable<TComponent>> _selector;
        public IRayGenerator<TComponent> Generator { get; }
        public ICondition<TComponent> Condition { get; }
        public RegionRayGenerator(Func<Region, IEnumerable<TComponent>> selector, IRayGenerator<TComponent> generator, ICondition<TComponent> condition = null)
        {
            _selector = selector ?? throw new ArgumentNullException(nameof(selector));
            Generator = generator ?? throw new ArgumentNullException(nameof(generator));

            // A null condition becomes TrueCondition, so Condition is never null and accepts every
            // component by default.
            Condition = condition ?? new STUDIO.Core.Conditions.Primitives.TrueCondition<TComponent>();
        }       
    }

    
}
