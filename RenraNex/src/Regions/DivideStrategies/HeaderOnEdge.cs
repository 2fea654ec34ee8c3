/*
 * Divides a region by offsetting the bottom half-edge of each non-void face by the header
 * strategy's height, so each offset cuts a header strip out of its face. The change maps from the
 * offsets are merged, so the original bottom edge ids can be followed to the edges bounding the
 * new strips, and the faces on those edges are marked as headers. Every other non-void face
 * becomes a child region with its own copy of ChildrenRecipe. Header faces become child regions
 * that run only HeaderStrategy. Each child's recipe is executed before the children are appended
 * to the region.
 */
using System.Text.Json.Serialization;
using RenraNex.Projects;
using RenraNex.Regions.FillStrategies.Header;
using RenraNex.Regions.Utility;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Regions.DivideStrategies {
    [Serializable]
    [JsonDerivedType(typeof(HeaderOnEdge), "RenraNex.Regions.DivideStrategies.HeaderOnEdge")]
    public class HeaderOnEdge : RegionStrategy {

        /// <summary>
        /// Serialized through AssetConverter; Execute duplicates it for every regular face.
        /// </summary>
        [JsonConverter(typeof(Serialization.AssetConverter<Recipe>))]
        public Asset<Recipe> ChildrenRecipe { get; set; }
        public IHeaderStrategy HeaderStrategy { get; set; }
        /// <summary>
        /// Used for deserialization; Name, ChildrenRecipe and HeaderStrategy stay unset until the
        /// properties are filled.
        /// </summary>
        [JsonConstructor]
        public HeaderOnEdge() {
        }
        public HeaderOnEdge(Asset<Recipe> childrenRecipe, IHeaderStrategy headerStrategy) {
            Name = "HeaderOnEdge";
            ChildrenRecipe = childrenRecipe;
            this.HeaderStrategy= headerStrategy;
        }
        public override void Execute(Region region) {

            // With no header strategy the region is left undivided and gets no children.
            if(HeaderStrategy == null) {
                return;
            }

            var extents = region.Extents.Duplicate();
            STUDIO.Core.DataStructures.Maps.IdMap changeMap = null;
            

            var topFaces = region.Extents.Faces.Where(f => !f.IsVoid).ToList();

            // A HashSet keeps two faces that report the same bottom half-edge from offsetting it
            // twice.
            var bottomBoundaries = new HashSet<Guid>();
            foreach(var tF in topFaces) {
                
                var bId = region.Extents.GetBottomHalfEdgeId(tF.Id);

                bottomBoundaries.Add(bId);
            }

            var newExtents = extents.Duplicate();
            foreach (var id in bottomBoundaries) {
                try {
                    // Each offset runs on the result of the previous one; if it throws, the edge
                    // is skipped and extents keeps the last successful result.
                    var offsetBottomEdge = new OffsetEdge(newExtents, id, HeaderStrategy.Height);
                    newExtents = offsetBottomEdge.Execute();
                    if (changeMap is null) {
                        changeMap = offsetBottomEdge.ChangeMap;
                    }
                    else{
                        if(offsetBottomEdge.ChangeMap.IsEmpty == false) {
                            changeMap = STUDIO.Core.DataStructures.Maps.IdMap.Merge(changeMap,offsetBottomEdge.ChangeMap);
                        }
                    }
                }
                catch { continue;
                }
                extents = newExtents;
            }
            // changeMap stays null if every offset failed or there were no bottom boundaries, so
            // no header strips are then found; the maps are merged so an original bottom edge id can be
            // followed to the edge that now tops its header strip.
            var shiftedTopBoundaries = changeMap is null ? new HashSet<Guid>() : new HashSet<Guid>( bottomBoundaries.SelectMany(id => changeMap.GetForward(id)));
            var headerRegionIds = new HashSet<Guid>();

            foreach (var id in shiftedTopBoundaries) {
                // The face incident to the shifted half-edge is the header strip.
                var headerFace = extents.HalfEdges[id].IncidentFace;
                headerRegionIds.Add(headerFace.Id);
            }
            region.Extents = new PSub(extents);

            var regularFaces = extents.Faces.Where(f => !f.IsVoid).Where(f => !headerRegionIds.Contains(f.Id));
            var regions = new List<Region>();
            foreach (var f in regularFaces) {
                var psub = f.ToPSub();
                // Each regular face gets its own duplicate recipe, so children do not share recipe
                // state.
                var r = new Region(ChildrenRecipe.Duplicate(), psub, region.Plane);
                regions.Add(r);
            }

            if(HeaderStrategy is not null) {
                var headerFaces = extents.Faces.Where(f => !f.IsVoid).Where(f => headerRegionIds.Contains(f.Id));
                // One Local asset holding only HeaderStrategy is shared by all header faces.
                var asset = new Asset<Recipe>(new(new List<IRegionStrategy>() { HeaderStrategy }),AssetSource.Local);
                foreach (var f in headerFaces) {
                    var psub = f.ToPSub();
                    var r = new Region(asset, psub, region.Plane);
                    regions.Add(r);
                }
            }

            // ParentRegion is assigned before each child's recipe runs; the children are attached
            // to the region only after all of them have executed.
            foreach (var r in regions) {
                r.ParentRegion = region;
                r.ExecuteRecipe();
            }


            region.ChildrenRegions.AddRange(regions);
        }

        /// <summary>
        /// Only a locally sourced children recipe is scaled here; recipes from other sources are
        /// left as they are.
        /// </summary>
        public override void Scale(double factor) {
            HeaderStrategy?.Scale(factor);
            if (this.ChildrenRecipe.AssetSource == AssetSource.Local) {
                this.ChildrenRecipe.Value?.Scale(factor);
            }
        }
    }
}
