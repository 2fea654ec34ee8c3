/*
 * Removes parts of the pre-build axes according to how they lie relative to those faces of the
 * region's subdivision that pass FaceCondition. Trim first gathers cutter segments from every
 * axis: pieces inside a face, pieces along a face boundary, and pieces outside all matching faces,
 * as the three flags select. It then unions the cutters and subtracts that union from every axis.
 * Because the cutters are pooled, a piece cut from one axis also trims any other axis it overlaps.
 */
using RenraNex.Regions.Builders;
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.CustomAttributes;

namespace RenraNex.Regions.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(TrimByFace), "RenraNex.Regions.Modifiers.TrimByFace")]
    public class TrimByFace : ModifierBase, IPreBuildModifier
    {
        public ICondition<Face2d> FaceCondition { get; set; }
        public bool RemoveInside { get; set; }
        public bool RemoveConcurrent { get; set; }
        public bool RemoveOutside { get; set; }

        public TrimByFace(ICondition<Face2d> faceCondition, bool removeInside, bool removeConcurrent, bool removeOutside)
        {
            FaceCondition = faceCondition;
            RemoveInside = removeInside;
            RemoveConcurrent = removeConcurrent;
            RemoveOutside = removeOutside;
        }

        public void Apply(PreBuildContext c)
        {
            c.Axes = Trim(c.Axes, c.RegionBuilder);
        }

        private List<Line2d> Trim(List<Line2d> lines, IRegionBuilder rb)
        {

            // The active project's distance tolerance is passed to every face intersection.
            double tol = RenraNexProject.ActiveProject.DistanceTolerance;

            List<Line2d> cutters = new List<Line2d>();
            foreach (var l in lines)
            {
                List<Line2d> covered = new List<Line2d>();
                // anyFace stays false when no face passes the condition. This stops RemoveOutside
                // from treating the whole axis as outside and cutting it away.
                bool anyFace = false;
                foreach (var f in rb.PSub.Faces.Where(FaceCondition.Check))
                {
                    Face2dLine2d.Intersect(l, f, tol, out List<Line2d> insideLines, out List<Line2d> outsideLines, out List<Line2d> concurrentLines);
                    anyFace = true;

                    if (RemoveInside) cutters.AddRange(insideLines);
                    if (RemoveConcurrent) cutters.AddRange(concurrentLines);
                    // Inside and concurrent pieces are gathered whatever the flags say, because
                    // they define which parts are not outside.
                    covered.AddRange(insideLines);
                    covered.AddRange(concurrentLines);
                }
                // Outside parts are those that lie in or along none of the matching faces.
                if (RemoveOutside && anyFace) cutters.AddRange(Line2d.CreateBooleanDifference(l, Line2d.CreateBooleanUnion(covered, null)));
            }

            // The cutters are merged once, so each axis is subtracted against a single set. An
            // axis may come back as several pieces or as none.
            cutters = Line2d.CreateBooleanUnion(cutters, null);

            List<Line2d> res = new List<Line2d>();
            foreach (var l in lines)
            {
                res.AddRange(Line2d.CreateBooleanDifference(l, cutters));
            }

            return res;

        }
    }
}
