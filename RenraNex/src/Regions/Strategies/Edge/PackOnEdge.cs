/*
 * Runs a pack on a face derived from one half-edge. Where the half-edge meets a neighbour at a
 * reflex corner at either end, a ray is cast from that end. These rays go into the builder's
 * subdivision through an AddRays operation passed to UpdateExtents, and only then is the pack face
 * taken from the half-edge's offset.
 */
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Packs;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Edge
{
    [System.Serializable]
    [JsonDerivedType(typeof(PackOnEdge), "RenraNex.Regions.Strategies.Edge.PackOnEdge")]
    public class PackOnEdge : EdgeStrategy
    {
        #region Properties
        public IPack Pack { get; set; }
        #endregion

        [JsonConstructor]
        public PackOnEdge()
        {
        }

        public PackOnEdge(IPack pack)
        {
            Name = "Pack on Edge";
            Pack = pack;
        }

        public override void Execute(HalfEdge2d component, IRegionBuilder rb)
        {
            List<System.Tuple<Ray2d, IRayLineStrategy>> addRayTuples = new List<System.Tuple<Ray2d, IRayLineStrategy>>();
            // This checks the corner at this half-edge's start, because the previous half-edge's
            // next is this one.
            if (component.Prev.IsReflexWithNext())
            {
                addRayTuples.Add(new System.Tuple<Ray2d, IRayLineStrategy>(component.GetStartRay(), new FirstPositive(true)));
            }
            if (component.IsReflexWithNext())
            {
                addRayTuples.Add(new System.Tuple<Ray2d, IRayLineStrategy>(component.GetEndRay(), new FirstPositive(true)));
            }

            // The builder is only updated when at least one corner was reflex, so a half-edge with
            // two convex corners leaves the subdivision unchanged.
            if (addRayTuples.Count > 0)
            {
                AddRays addRay = new AddRays(rb.PSub, addRayTuples);
                rb.UpdateExtents(addRay);
            }

            PackFace packFace = PackFace.FromOffset(Pack, rb, component.Id);

            // FromOffset can return null, and then the pack is not run, although any rays added
            // above remain in the subdivision.
            if (packFace == null) return;

            Pack.Execute(packFace, rb);
        }
        public override void Scale(double factor)
        {
            // The null-conditional call matters because the JSON constructor leaves Pack unset.
            Pack?.Scale(factor);
        }
    }
}
