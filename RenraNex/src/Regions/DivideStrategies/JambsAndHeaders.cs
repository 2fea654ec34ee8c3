/*
 * Splits a region into regular parts and header strips in up to three passes over a copy of its
 * extents. If HeaderOnBottom is set and a header strategy exists, the bottom edge of each face is
 * first offset by the header height. ExtendConcaveEdges with Threshold then splits the shape at
 * concave corners. The secondary concave half-edges that point in +x are offset again to form
 * header strips. One change map is merged across the passes, so earlier edge ids can still be
 * followed to their final edges. Header faces run HeaderStrategy and the other faces run copies of
 * ChildrenRecipe.
 */
using System.Text.Json.Serialization;
using RenraNex.Projects;
using RenraNex.Regions.FillStrategies.Header;
using RenraNex.Regions.Utility;
using STUDIO.Core;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Regions.DivideStrategies {
    [Serializable]
    [JsonDerivedType(typeof(JambsAndHeaders), "RenraNex.Regions.DivideStrategies.JambsAndHeaders")]
    public class JambsAndHeaders : RegionStrategy {

        [JsonConverter(typeof(Serialization.AssetConverter<Recipe>))]
        public Asset<Recipe> ChildrenRecipe { get; set; }
        public IHeaderStrategy HeaderStrategy { get; set; }
        /// <summary>
        /// Passed unchanged to ExtendConcaveEdges.
        /// </summary>
        public double Threshold { get; set; }
        /// <summary>
        /// Takes effect only when HeaderStrategy is also non-null.
        /// </summary>
        public bool HeaderOnBottom { get; set; }
        [JsonConstructor]
        public JambsAndHeaders() {
        }
        /// <summary>
        /// HeaderStrategy stays null and HeaderOnBottom false here, so unless they are set later
        /// only the concave split runs and every face gets ChildrenRecipe.
        /// </summary>
        public JambsAndHeaders(Asset<Recipe> childrenRecipe, double threshold) {
            Name = "JambsAndHeaders";
            ChildrenRecipe = childrenRecipe;
            Threshold = threshold;
        }
        public override void Execute(Region region) {


            // All passes work on this copy; region.Extents is replaced only once all header faces
            // are known.
            var extents = region.Extents.Duplicate();
            STUDIO.Core.DataStructures.Maps.IdMap changeMap = null;
            var headerRegionIds = new HashSet<Guid>();

            if (HeaderOnBottom && HeaderStrategy != null) {
                var topFaces = region.Extents.Faces.Where(f => !f.IsVoid).ToList();

                var bottomBoundaries = new HashSet<Guid>();
                foreach (var tF in topFaces) {

                    var bId = region.Extents.GetBottomHalfEdgeId(tF.Id);

                    bottomBoundaries.Add(bId);
                }

                // Unlike the later pass, each offset writes straight into extents; a throwing
                // offset is swallowed and the loop goes on.
                foreach (var id in bottomBoundaries) {
                    try {
                        var offsetBottomEdge = new OffsetEdge(extents, id, HeaderStrategy.Height);
                        extents = offsetBottomEdge.Execute();
                        if (changeMap is null) {
                            changeMap = offsetBottomEdge.ChangeMap;
                        }
                        else {
                            if (offsetBottomEdge.ChangeMap.IsEmpty == false) {
                                changeMap = STUDIO.Core.DataStructures.Maps.IdMap.Merge(changeMap, offsetBottomEdge.ChangeMap);
                            }
                        }
                    }
                    catch {
                    }
                }

                // changeMap is null when no offset succeeded, and then no bottom header is marked.
                var shiftedTopBoundaries = changeMap is null ? new HashSet<Guid>() : new HashSet<Guid>(bottomBoundaries.SelectMany(id => changeMap.GetForward(id)));

                foreach (var id in shiftedTopBoundaries) {
                    var headerFace = extents.HalfEdges[id].IncidentFace;
                    headerRegionIds.Add(headerFace.Id);
                }

                
            }
            // This split runs whether or not a header strategy exists.
            var extendConcaveEdges = new ExtendConcaveEdges(extents, Threshold);

            extents = extendConcaveEdges.Execute();

            if (changeMap is null) {
                changeMap = extendConcaveEdges.ChangeMap;
            }
            else {
                if (!extendConcaveEdges.ChangeMap.IsEmpty) {
                    // The ids gathered in the bottom pass are sent through the split's forward
                    // map, so they refer to post-split ids before the maps are merged.
                    headerRegionIds = new(headerRegionIds.SelectMany(i => extendConcaveEdges.ChangeMap.GetForward(i)));
                    
                    changeMap = STUDIO.Core.DataStructures.Maps.IdMap.Merge(changeMap, extendConcaveEdges.ChangeMap);
                }
            }



            if (HeaderStrategy != null) {
                var bottomEdges = new HashSet<Guid>();
                // Only the secondary concave half-edges reported by the split are candidates.
                foreach (var i in extendConcaveEdges.SecondaryConcaveHalfEdgeIds) {
                    var vector = extents.HalfEdges[i].ToVector();
                    // A positive dot product with (1,0) picks edges pointing in +x: (3,0) gives 3
                    // and is kept, while (-3,0) gives -3 and (0,2) gives 0, so both are skipped.
                    var dot=vector.Dot(new Vector2d(1,0));
                    if(dot>0) {
                        bottomEdges.Add(i);
                    }
                    
                }

                {
                    // The offsets build on a duplicate, which replaces extents only after the
                    // header faces have been read from it.
                    var newExtents = extents.Duplicate();
                    foreach (var id in bottomEdges) {
                        try {
                            var offsetBottomEdge = new OffsetEdge(newExtents, id, HeaderStrategy.Height);
                            newExtents = offsetBottomEdge.Execute();
                            
                            if (!offsetBottomEdge.ChangeMap.IsEmpty) {
                                changeMap = STUDIO.Core.DataStructures.Maps.IdMap.Merge(changeMap, offsetBottomEdge.ChangeMap);
                            }
                        }
                        catch {
                        }
                    }

                    // The selected edge ids are followed through the accumulated map to their ids
                    // after the offsets.
                    bottomEdges = new HashSet<Guid>(bottomEdges.SelectMany(id => changeMap.GetForward(id)));

                    foreach (var id in bottomEdges) {
                        // The face incident to each shifted edge becomes a header strip.
                        var headerFace = newExtents.HalfEdges[id].IncidentFace;
                        headerRegionIds.Add(headerFace.Id);
                    }

                    extents = newExtents;
                
                }
            }

            region.Extents = new PSub(extents);

            var regularFaces = extents.Faces.Where(f => !f.IsVoid).Where(f => !headerRegionIds.Contains(f.Id));
            var regions = new List<Region>();
            foreach (var f in regularFaces) {
                var psub = f.ToPSub();
                // Each regular face gets its own duplicate of the recipe.
                var r = new Region(ChildrenRecipe.Duplicate(), psub, region.Plane);
                regions.Add(r);
            }

            if(HeaderStrategy is not null) {
                var headerFaces = extents.Faces.Where(f => !f.IsVoid).Where(f => headerRegionIds.Contains(f.Id));
                // All header faces share one Local asset that holds only HeaderStrategy.
                var asset = new Asset<Recipe>(new (new List<IRegionStrategy>(){ HeaderStrategy }), AssetSource.Local);
                foreach (var f in headerFaces) {
                    var psub = f.ToPSub();
                    var r = new Region(asset, psub, region.Plane);
                    regions.Add(r);
                }
            }

            // Each child's recipe executes with ParentRegion already set, before the children are
            // attached.
            foreach(var r in regions) {
                r.ParentRegion = region;
                r.ExecuteRecipe();
            }


            region.ChildrenRegions.AddRange(regions);
        }

        /// <summary>
        /// Scales the header strategy, and the children recipe only when it is locally sourced.
        /// </summary>
        public override void Scale(double factor) {
            HeaderStrategy?.Scale(factor);
            if (this.ChildrenRecipe.AssetSource == AssetSource.Local) {
                this.ChildrenRecipe.Value?.Scale(factor);
            }
        }
    }
}
