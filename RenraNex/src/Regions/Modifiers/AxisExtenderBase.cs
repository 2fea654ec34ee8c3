/*
 * Lengthens or cuts back each region axis before members are built, by combining it with extension
 * segments that subclasses supply through GetExtensions. Apply walks c.Axes and replaces the whole
 * list at the end. Each axis yields at most one new axis, and an axis with no extensions passes
 * through unchanged. GetRayResult gives subclasses one shared way to cast a ray against the
 * region's member axes and subdivision edges and collect the segments that result.
 */
using RenraNex.Regions.Builders;
using RenraNex.Regions.Pipeline;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Intersect.Rays;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Members;
using RenraNex.Regions.Utility;

namespace RenraNex.Regions.Modifiers
{
    public abstract class AxisExtenderBase : ModifierBase, IPreBuildModifier
    {
        /// <summary>
        /// When true, the extensions are subtracted from the axis instead of being joined to it.
        /// </summary>
        public bool Difference { get; set; } = false;

        public abstract IEnumerable<Line2d> GetExtensions(Line2d axis, PreBuildContext c);

        public void Apply(PreBuildContext c)
        {
            List<Line2d> newAxes = new List<Line2d>();

            foreach (Line2d axis in c.Axes)
            {
                IEnumerable<Line2d> extensions = GetExtensions(axis, c);
                if (extensions.Any())
                {
                    if (Difference)
                    {
                        // Subtracting can split the axis into several pieces, and only the longest
                        // is kept. If nothing remains, the axis is dropped from the result
                        // altogether.
                        Line2d longestExtension = Line2d.CreateBooleanDifference(axis, extensions).OrderByDescending(l => l.Length).FirstOrDefault();
                        if (longestExtension != null) newAxes.Add(longestExtension);
                    }
                    else
                    {
                        // The axis is added to the inputs so the union covers it as well as its
                        // extensions. Only the first line the union returns becomes the new axis.
                        List<Line2d> bindables = new List<Line2d>(extensions);
                        bindables.Add(axis);
                        Line2d union = Line2d.CreateBooleanUnion(bindables, axis).First();
                        newAxes.Add(union);
                    }
                    
                }
                else
                {
                    newAxes.Add(axis);
                }
            }

            // Building a new list and assigning it after the loop avoids changing c.Axes while it
            // is being enumerated.
            c.Axes = newAxes;
        }

        /// <summary>
        /// Casts one ray with the given strategy against the region's member axes plus the edges of
        /// rb.PSub, and returns the segments that AddRaysToLineCollection writes to its out list.
        /// </summary>
        protected static List<Line2d> GetRayResult(IRegionBuilder rb, Ray2d ray, IRayLineStrategy strategy)
        {
            var rayInput = new Tuple<Ray2d, IRayLineStrategy>(ray, strategy);

            List<Line2d> regionLines = new List<Line2d>();
            regionLines.AddRange(GetRegionMemberAxes(rb.Region));
            regionLines.AddRange(rb.PSub.GetEdges());
            AddRaysToLineCollection.Execute(regionLines, new List<Tuple<Ray2d, IRayLineStrategy>> { rayInput }, false, out List<Line2d> result);
            return result;
        }

        private static List<Line2d> GetRegionMemberAxes(Region region)
        {
            var l = new List<Line2d>();
            foreach (Member member in region.Members)
            {
                // Each member's analytical axis is rebuilt as a 3D line and projected into the
                // region's plane, so it can be intersected alongside the 2D edges.
                Line member3d = new Line(member.Axis.Analytical.Start, member.Axis.Analytical.End);
                l.Add(member3d.To2d(region.Plane));
            }
            return l;
        }

    }
}
