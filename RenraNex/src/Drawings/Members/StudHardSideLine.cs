/*
 * For stud and strut members, draws one dashed line per axis segment to mark the hard side, in the
 * colour given by ColorRule. The line lies on the member's bottom-justified plane at the segment
 * midpoint, shifted along the segment normal by a quarter of the member height. Its ends are where
 * that plane meets the segment's start and end profile planes and the view plane. Segments whose
 * end points cannot be found are skipped, so a member can yield fewer lines than it has segments.
 */
using STUDIO.Core.Drawings;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry.Intersect;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;
using RenraNex.Systems.Strut.MemberTypes;
using STUDIO.Core.Geometry;
using RenraNex.Members.ColorRules;

namespace RenraNex.Drawings.Members
{
    /// <summary>
    /// Draws a line on the hard side of the members
    /// </summary>
    public class StudHardSideLine : MemberDrawingGenerator
    {
        // To show what side is considered the hardside of the member. 
        public IColorByRule<Member> ColorRule { get; set; } = new ByAssembly();

        private readonly MemberGeometryProvider _memberGeometryProvider = new();

        /// <inheritdoc />
        public override IEnumerable<IDrawingElement> Generate(Member item, ViewSettings view)
        {
            // Any other member type produces nothing, and ColorRule is not queried for it.
            if (item.MemberType is not StudMemberType && item.MemberType is not StrutMemberType)
            {
                return [];
            }
            
            // One style is built per member and shared by every segment's line.
            var style = new ElementStyle
            {
                StrokeColor = ColorRule.GetColor(item),
                StrokeWidth = 0.15,
                StrokePatternRef = "Dashed",  
            };

            var result = new List<IDrawingElement>();
            
            foreach (var segment in item.Axis.Segments)
            {
                // The plane is taken at the segment's middle parameter, so each segment gets its
                // own line.
                var midProfile = item.GetPlane(YJustification.Bottom, segment.Domain.RemapParameterToValue(0.5));
                // The plane is shifted by a quarter of Height along the normalized segment normal.
                // Example: Height 100 gives a 25 offset from the bottom plane.
                midProfile.Transform(Transform.CreateTranslation((segment.Normal.Normalized() * item.MemberType.Height) * 0.25));
                
                // Profile planes are taken at parameters 0 and 1 of this segment, which bound the
                // line at the segment ends.
                var plane0 = _memberGeometryProvider.GetProfilePlaneAtParameter(item, segment, 0.0);
                var plane1 = _memberGeometryProvider.GetProfilePlaneAtParameter(item, segment, 1.0);
            
                // This intersection overload takes no tolerance argument, unlike the 0.1 used in
                // OperationRectangle.
                PlanePlanePlane.Intersect(midProfile, plane0, view.Plane, out var pt0);
                PlanePlanePlane.Intersect(midProfile, plane1, view.Plane, out var pt1);
            
                // If either end point is missing, for example when a plane is parallel to the
                // view, no line is drawn for this segment.
                if (pt0 != null && pt1 != null)
                {
                    var line = new Line(pt0, pt1).To2d(view.Plane);
                    result.Add(new DrawingElement([line], style, new AttributeCollection()));
                }
            }
            
            return result;
        }
    }
}
