/*
 * Thickens chosen boundary edges of a region and fills the strips this creates with a pack. Edges
 * whose incident face is not void and that pass Condition are offset by the pack height one by
 * one, with each offset updating the region extents. The change maps of these offsets are merged
 * so the original edge ids can be translated to the ids that exist after all offsets. Each
 * translated edge then becomes a PackFace, the pack runs on it, and the face is tagged as pack
 * fill.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.DataStructures.Maps;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using RenraNex.Regions.Strategies.Face.Packs;
using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Divide
{
    [Serializable]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(PackOnEdge), "RenraNex.Regions.Strategies.Divide.PackOnEdge")]
    public class PackOnEdge : RegionStrategy
    {
        public IPack Pack { get; set; }
        public ICondition<IHalfEdge<Point2d, Line2d>> Condition { get; set; }

        [JsonConstructor]
        public PackOnEdge() : base() { }
        public PackOnEdge(IPack pack, ICondition<IHalfEdge<Point2d, Line2d>> condition)
        {
            this.Name = nameof(PackOnEdge);
            this.Pack = pack;
            this.Condition = condition;
        }

        public override void Execute(Region region)
        {
            if (Pack == null)
                return;

            // Materialized before any offset runs, since each UpdateExtents call changes the
            // half-edge collection being queried.
            var edgeIDs = region.Extents.HalfEdges.Where(he => !he.IncidentFace.IsVoid && Condition.Check(he)).Select(he => he.Id).ToList();

            // Apply pack operations to region extents (IOperation)
            // grab halfedge map of what has changed that we want to pack and pack on those instead of the original

            IdMap changeMap = null;
            foreach (var heId in edgeIDs)
            {
                var offsetOp = new STUDIO.Core.Geometry.Subdivision.Operations.OffsetEdge(region.Extents, heId, Pack.Height);
                region.UpdateExtents(offsetOp);

                // The first non-empty map is kept as is, and later non-empty maps are merged into
                // it; empty maps leave it unchanged.
                if(changeMap == null || changeMap.IsEmpty)
                    changeMap = offsetOp.ChangeMap;
                else if (!offsetOp.ChangeMap.IsEmpty)
                    changeMap = IdMap.Merge(changeMap, offsetOp.ChangeMap);

            }

            if (changeMap != null)
            {
                // One original id can map forward to several new ids, hence SelectMany; without
                // any change map the original ids are used directly.
                edgeIDs = edgeIDs.SelectMany(id => changeMap.GetForward(id)).ToList();
            }

            // Lazy, so each PackFace is built from the final extents just before its pack runs.
            var packFaces = edgeIDs.Select(id => new PackFace(region.Extents.HalfEdges[id]));
            foreach (var packFace in packFaces)
            {
                Pack.Execute(packFace, region);
                packFace.Face.Attributes.Add("Fill", "Pack");
            }
            
        }

        public override void Scale(double factor)
        {
            // Only the pack is scaled; Condition is left unchanged.
            this.Pack?.Scale(factor);
        }


    }
}
