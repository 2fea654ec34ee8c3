/*
 * Draws each member segment that lies in the view plane as one rectangle bounding its profiles at
 * parameters 0 and 1. Segments whose direction points too far along the view normal produce
 * nothing, so a member may yield an empty list.
 */
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;
using System.Collections.Generic;

namespace RenraNex.Drawings.Members
{
    public class MemberOutline : IDrawingGenerator<Member>
    {
        private readonly MemberGeometryProvider _memberGeometryProvider = new MemberGeometryProvider();

        public IEnumerable<global::STUDIO.Core.Drawings.IDrawingElement> Generate(Member item, ViewSettings view)
        {
            var output = new List<global::STUDIO.Core.Drawings.IDrawingElement>();
            foreach (var segment in item.Axis.Segments)
            {
                // Non-orthographic segments are skipped rather than drawn in another form.
                if (IsOrthographic(item, segment, view))
                {
                    var drawables = GenerateOrthographic(item, segment, view);

                    output.AddRange(drawables);
                }
            }
            return output;
        }

        private static bool IsOrthographic(Member member, global::RenraNex.Members.MemberSegment segment, ViewSettings view)
        {
            // Keeps a segment when its normalized direction is almost perpendicular to the plane's
            // Z axis: with Z = (0,0,1), direction (1,0,0) gives 0 and is kept, while (0,0,1) gives
            // 1 and is skipped.
            return Math.Abs(segment.Direction.Normalized().Dot(view.Plane.Z)) < 0.01;
        }

        private IEnumerable<global::STUDIO.Core.Drawings.IDrawingElement> GenerateOrthographic(Member member, global::RenraNex.Members.MemberSegment segment, ViewSettings view)
        {
            var curve1 = _memberGeometryProvider.GetProfileAtParameter(member, segment, 0);
            var curve2 = _memberGeometryProvider.GetProfileAtParameter(member, segment, 1);

            // The rectangle is aligned to the segment direction within the view plane.
            var boundingRectangle = Rectangle2d.CreateBoundingRectangle(new List<ICurve> { curve1, curve2 }, view.Plane, segment.Direction);

            // Each kept segment yields one element with a default style and an empty attribute
            // collection.
            return new[] { new global::STUDIO.Core.Drawings.DrawingElement(new IGeometry2d[] { boundingRectangle }, new ElementStyle(), new AttributeCollection()) };
        }
    }
}
