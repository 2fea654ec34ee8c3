/*
 * Abstract pre-build modifier that reshapes the axis using lines supplied by a subclass through
 * GetExtensions. If there are any lines, Apply either unions them with the axis or, with
 * Difference set, subtracts them and keeps the longest piece left. GetRayResult lets subclasses
 * cast a ray against the region's member axes and extent edges under a given line strategy.
 */
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect.Rays;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;


namespace RenraNex.Regions.Builders.Modifiers
{
    public abstract class AxisExtender : ModifierBase, IPreBuildModifier
    {
        public bool Difference { get; set; } = false;

        public void Apply(PreBuildContext c)
        {
            IEnumerable<Line2d> result = GetExtensions(c);

            // With no extension lines, the axis is left unchanged.
            if (result.Any())
            {
                Line2d final = null;
                if (Difference)
                {
                    List<Line2d> lines = Line2d.CreateBooleanDifference(c.Axis, result);
                    // The longest piece wins. If subtracting splits a length-10 axis into pieces
                    // of 3 and 5, the piece of length 5 becomes the axis.
                    final = lines.OrderByDescending(l => l.Length).FirstOrDefault();
                    if (final != null) // if final is null, then the axis is removed when subtracting, so just keep the original
                        c.Axis = final;
                }
                else
                {
                    List<Line2d> lines = [.. result, c.Axis];
                    // Only the first line of the union becomes the new axis.
                    c.Axis = Line2d.CreateBooleanUnion(lines, c.Axis).First();
                }
            }
        }

        public abstract IEnumerable<Line2d> GetExtensions(PreBuildContext c);

        protected static List<Line2d> GetRayResult(Region region, Ray2d ray, IRayLineStrategy strategy)
        {
            var strategyPair = new Tuple<Ray2d, IRayLineStrategy>(ray, strategy);
            List<Line2d> lines = [];
            lines.AddRange(GetRegionMemberAxes(region));
            lines.AddRange(region.Extents.GetEdges());
            AddRaysToLineCollection.Execute(lines, [strategyPair], false, out List<Line2d> result);
            return result;
        }

        private static List<Line2d> GetRegionMemberAxes(Region region)
        {
            List<Line2d> result = [];
            foreach (Member member in region.Members)
            {
                // Each member axis is rebuilt from its analytical start and end and projected into
                // the region plane. This lets it meet the 2D extent edges in the same coordinates.
                Line l = new(member.Axis.Analytical.Start, member.Axis.Analytical.End);
                result.Add(l.To2d(region.Plane));
            }
            return result;
        }
    }
}
