/*
 * Produces one text element with a member's name, placed along the member's first axis segment.
 * Generate fills in any unset text style values, and GetFrame computes where and in which
 * direction the text sits: it shifts the centred axis across the section by the justification
 * fractions, projects it into the view plane, and can slide the start point into the first stretch
 * of axis that connections leave free.
 */
using STUDIO.Core.Drawings;
using STUDIO.Core.Geometry;
using RenraNex.Connections;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Drawings.Members
{
    public class MemberLabel: MemberDrawingGenerator
    {
        MemberGeometryProvider _memberGeometryProvider = new ();
        /// <summary>
        /// XJustification and YJustification are fractions of the member width and height: 0.5
        /// keeps the label on the centre axis, while 0 or 1 shifts it half a width or height to
        /// either side.
        /// </summary>
        public double XJustification { get; set; } = 0.5;
        public double YJustification { get; set; } = 0.5;
        /// <summary>
        /// Distance measured along the projected axis from the start point, or from the start of
        /// the chosen free stretch, to the text origin.
        /// </summary>
        public double Clearance { get; set; } = 0;
        public bool AvoidConnections { get; set; } = true;
        public STUDIO.Core.Drawings.Style.TextStyle TextStyle { get; set; }

        public override IEnumerable<IDrawingElement> Generate(Member item, ViewSettings view)
        {
            var mType = item.MemberType;
            // A member without a type yields no label here; GetFrame would throw for it.
            if (mType is null)
                return [];
            // Center axis of the member on first segment
            var frame = GetFrame(item, view);
            var style = TextStyle?.Duplicate()??new(); 
            // Only unset values are filled in, so settings on TextStyle take priority; for
            // example, a member 4 high gets text height 3.
            style.Height ??= mType.Height * 0.75;
            style.HJustification ??= STUDIO.Core.Drawings.Objects.HorizontalJustification.Left;
            style.VJustification ??= STUDIO.Core.Drawings.Objects.VerticalJustification.Base;
            return [
                new DrawingElement(
                    [
                        new Text2d(item.Name, frame, style)
                    ],
                    new(),
                    new())
                ];
        }
        private Frame2d GetFrame(Member member, ViewSettings view)
        {
            var type = member.MemberType;
            if(type is null)
                throw new ArgumentException("Cannot draw members without a set member type.");
            var axis = member.Axis.Segments.First();
            var axisDir = axis.Direction.Normalized();
            var normal = axis.Normal.Normalized();
            // Width direction of the section, perpendicular to both the axis and its normal.
            var normal90 = axisDir.Cross(normal).Normalized();
            var justifiedAxis = _memberGeometryProvider.GetJustifiedAxis(member, axis, RenraNex.Members.XJustification.Center, RenraNex.Members.YJustification.Middle);
            // Example: width 4 and XJustification 1 give a shift of 4 × 0.5 = 2 along the width
            // direction, which is the member's edge.
            var xTranslation = STUDIO.Core.Geometry.Transform.CreateTranslation(normal90* (type.Width * (XJustification-.5)));
            var yTranslation = STUDIO.Core.Geometry.Transform.CreateTranslation(normal* (type.Height * (YJustification-.5)));
            justifiedAxis.Transform(xTranslation*yTranslation);

            var axis2d = justifiedAxis.To2d(view.Plane);
            var dir = axisDir.To2d(view.Plane);
            var origin = axis2d.PointA + dir*Clearance;
            if(AvoidConnections && member.Connections.Count>0)
            {
                // Each connection's bounding rectangle, aligned with the axis, becomes a parameter
                // range on the projected axis, taken from the parameters of its corners.
                var conns = member.Connections.Select(c=> Rectangle2d.CreateBoundingRectangle([c], view.Plane, axisDir).ToPolygon())
                    .Select(c=> new Domain(c.Points.Select(p=> axis2d.ParameterAtPoint(p))));
                IEnumerable<Domain> bConns = Domain.CreateDifference(Domain.Normal, conns);
                // Free stretches shorter than twice the member height are dropped; for example,
                // height 2 on an axis 40 long needs a parameter span of at least 0.1.
                var minDomainSize = 2*type.Height/axis2d.Length;
                bConns = bConns.Where(d=>d.Size>=minDomainSize);
                if(bConns.Any())
                {
                    // Clearance is divided by the axis length to turn a distance into a parameter
                    // offset. If no stretch is large enough, the origin stays at the axis start
                    // plus Clearance.
                    origin = axis2d.PointAtParameter(bConns.First().Min + Clearance/axis2d.Length);
                }
            }
            
            return new Frame2d(origin, dir);
        }

    }
}
