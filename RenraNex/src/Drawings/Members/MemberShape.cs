/*
 * Draws a member in a view one axis segment at a time, choosing for each segment whether it is
 * seen along its length or end-on. A segment seen from a side becomes a filled, outlined rectangle
 * that bounds the profiles at both of its ends. A segment seen from the start or end becomes the
 * profile outline taken at mid-length. A segment seen at any other angle draws nothing. Fill
 * colour comes from ColorRule, which colours by assembly unless it is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Visualization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.CurveHelpers;
using RenraNex.Members;
using RenraNex.Members.ColorRules;
using System.Drawing;

namespace RenraNex.Drawings.Members
{
    public class MemberShape : MemberDrawingGenerator
    {
        private readonly MemberGeometryProvider _memberGeometryProvider = new ();
        public IColorByRule<Member> ColorRule { get; set; } = new ByAssembly();
        /// <summary>
        /// Applies only to the side fill; 0.15 leaves the fill mostly transparent.
        /// </summary>
        public double Opacity { get; set; } = 0.15;
        /// <summary>
        /// When set, end-on profiles of types that have a material thickness are drawn as a filled
        /// band instead of a thin outline.
        /// </summary>
        public bool OffsetProfile { get; set; } = false;
        public override IEnumerable<IDrawingElement> Generate(Member item, ViewSettings view)
        {
            List<IDrawingElement> elements = [];
            foreach (var segment in item.Axis.Segments)
            {
                // GetViewSide returns None when the view direction is not within angular tolerance
                // of any of the six face directions, for example a segment seen at 45 degrees, and
                // such a segment adds nothing.
                IEnumerable<IDrawingElement> side = GetViewSide(segment, view) switch
                {
                    MemberViewSide.Left => DrawSide(item, segment, view),
                    MemberViewSide.Right => DrawSide(item, segment, view),
                    MemberViewSide.Top => DrawSide(item, segment, view),
                    MemberViewSide.Bottom => DrawSide(item, segment, view),
                    MemberViewSide.Start => DrawProfile(item, segment, view, true),
                    MemberViewSide.End => DrawProfile(item, segment, view, false),
                    _ => [],
                };
                elements.AddRange(side);
            }
            return elements;
        }
        /// <summary>
        /// Bounding the profiles at parameters 0 and 1, aligned to the segment direction, gives a
        /// rectangle that covers the full length even if the profile differs at the two ends.
        /// </summary>
        IEnumerable<IDrawingElement> DrawSide(Member member, MemberSegment segment, ViewSettings view)
        {
            // Get bounding box of the side using profiles and segment directions
            var bbox = Rectangle2d.CreateBoundingRectangle(new List<ICurve>(2)
                {
                    _memberGeometryProvider.GetProfileAtParameter(member, segment, 0),
                    _memberGeometryProvider.GetProfileAtParameter(member, segment, 1)
                },
                view.Plane,
                segment.Direction);

            // Create the drawing element
            var style = new ElementStyle()
            {
                FillColor = ColorRule.GetColor(member).WithOpacity(Opacity),
                HatchPattern="Solid",
                StrokeColor = Color.Black,
                StrokeWidth = 0.15,
            };
            return [new DrawingElement([bbox], style, [])];
        }
        IEnumerable<IDrawingElement> DrawProfile(Member member, MemberSegment segment, ViewSettings view, bool fromStart)
        {
            var profile = _memberGeometryProvider.GetProfileAtParameter(member, segment, 0.5);
            profile = fromStart ? profile : profile.Reverse();
            // Rectangles, polylines and lines become 2D polylines; any other curve type leaves
            // pline null, and the segment adds no element.
            var pline = profile switch
            {
                STUDIO.Core.Geometry.Rectangle r => r.ToPolyline().To2d(view.Plane),
                Polyline p => p.To2d(view.Plane),
                Line l => new Polyline(new List<Line> { l }).To2d(view.Plane),
                _ => null,
            };
            if (pline is null) return [];
            var shapes = new List<IGeometry2d>(1) { pline };
            var style = new ElementStyle()
            {
                StrokeColor = Color.Black,
                StrokeWidth=0.2
            };
            if (OffsetProfile && member.MemberType is IHasMaterialThickness hmt)
            {
                // The band comes from offsetting the outline by minus half the thickness, for
                // example -0.6 for a thickness of 1.2. It replaces the outline, and the stroke
                // style is swapped for a black fill.
                shapes = [STUDIO.Core.Geometry.CurveHelpers.Polyline2dOffset.OffsetToPsub(pline, -hmt.MaterialThickness/2d)];
                style = new ElementStyle()
                {
                    FillColor= Color.Black
                };
            }
            return [new DrawingElement(shapes, style, [])];
        }
    }
}
