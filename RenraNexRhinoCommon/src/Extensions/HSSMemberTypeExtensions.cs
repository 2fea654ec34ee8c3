/*
 * Builds Rhino geometry for hollow rectangular members from the member axis and normal and the
 * type's width, height, wall thickness and corner radii. GetBrep makes a capped tube, GetMesh
 * meshes that tube, and the strip and label are placed from the axis and normal.
 */
using Rhino.Geometry;
using STUDIO.Core.Geometry.Extensions;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Members;
using RenraNex.Operations.HSSOperations;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexRhinoCommon.Extensions
{
    public static class HSSMemberTypeExtensions
    {
        public static List<Brep> GetBrep(this HSSMemberType memberType, Member member)
        {
            //create the extrusion plane on the station
            var normal = member.Normal;
            // The section plane sits at the axis start, with X along normal × axis direction and Y
            // along the normal, so width lies across the member and height along the normal.
            var dir = member.Axis.End - member.Axis.Start;
            var dir2 = normal.Cross(dir);
            var plane = new Plane(member.Axis.Start.ToPoint3d(), dir2.ToVector3d(), normal.ToVector3d());

            var width = memberType.Width;
            var height = memberType.Height;

            // Rectangles are centred on the plane origin: a width of 100 gives an X interval of
            // -50 to 50.
            var outsideRectangle = new Rectangle3d(plane, new Interval(-1 * width / 2, width / 2), new Interval(-1 * height / 2, height / 2));
            var outsideToeCurve = outsideRectangle.ToNurbsCurve();
            if (memberType.OutsideRadius > 0)
                outsideToeCurve = Curve.CreateFilletCornersCurve(outsideRectangle.ToNurbsCurve(), memberType.OutsideRadius, 0.001, 0.001);

            // If no plane can be fitted to the outer profile, the method returns null instead of a
            // list.
            if (!outsideToeCurve.TryGetPlane(out var worldPlane))
                return null;

            // Thickness comes off both sides: a width of 100 with a thickness of 5 gives an inner
            // width of 90.
            var insideWidth = width - (memberType.Thickness * 2);
            var insideHeight = height - (memberType.Thickness * 2);
            var insideRectangle = new Rectangle3d(plane, new Interval(-1 * insideWidth / 2, insideWidth / 2), new Interval(-1 * insideHeight / 2, insideHeight / 2));
            var insideToeCurve = insideRectangle.ToNurbsCurve();
            if (memberType.InsideRadius > 0)
                insideToeCurve = Curve.CreateFilletCornersCurve(insideRectangle.ToNurbsCurve(), memberType.InsideRadius, 0.001, 0.001);

            // The inner curve is re-expressed relative to the outer profile's plane before it
            // becomes the extrusion's inner profile.
            var xform = Transform.ChangeBasis(Plane.WorldXY, worldPlane);
            insideToeCurve.Transform(xform);

            var extrusion = Extrusion.Create(outsideToeCurve, member.Axis.Length, true);
            extrusion.AddInnerProfile(insideToeCurve);

            return new List<Brep> { extrusion.ToBrep() };
        }

        public static Mesh GetMesh(this HSSMemberType memberType, Member member)
        {
            Brep brep = memberType.GetBrep(member)[0];
            Mesh mesh = new Mesh();
            // Density 0 asks for the coarsest meshing, and the submeshes are merged into one mesh.
            var submeshes = Mesh.CreateFromBrep(brep, new MeshingParameters(0));
            foreach (var s in submeshes) { mesh.Append(s); }
            return mesh;
        }


        public static List<Curve> GetMemberCurves(this HSSMemberType memberType, Member member)
        {
            // Always a new empty list, so HSS members add no member curves.
            return new List<Curve>();
        }

        public static GeometryBase Get2DRepresentation(this HSSMemberType memberType, Member member)
        {
            var line = (member.Axis as STUDIO.Core.Geometry.Line).ToRhinoLineCurve();
            var ExtrusionVector = member.Normal.ToVector3d() * (member.MemberType as HSSMemberType).Height;
            // Sweeping by the height and then shifting back by half centres the strip on the axis:
            // a height of 200 spans -100 to +100 along the normal.
            var two_D_representation = Surface.CreateExtrusion(line, ExtrusionVector);
            var xform = Transform.Translation(ExtrusionVector * -0.5);
            two_D_representation.Transform(xform);
            return two_D_representation;
        }

        public static TextEntity GetMemberLabel(this HSSMemberType memberType, Member member)
        {
            var plane = memberType.GetMemberLabelPlane(member).ToRhinoPlane();
            var translation_vector = plane.XAxis * memberType.Height * 1.25;

            var dimStyle = new Rhino.DocObjects.DimensionStyle();
            // Both corner radii are left out: a height of 100 with an outside radius of 10 gives
            // (100 - 20) * 0.75 = 60.
            dimStyle.TextHeight = (memberType.Height - 2 * memberType.OutsideRadius) * 0.75;
            dimStyle.TextVerticalAlignment = Rhino.DocObjects.TextVerticalAlignment.Middle;
            dimStyle.TextHorizontalAlignment = Rhino.DocObjects.TextHorizontalAlignment.Left;

            // A dot product below -0.5 means that axis direction × normal lies more than 120
            // degrees from the frame Z. In that case the text is right-aligned and its offset is
            // flipped.
            if (member.Assembly is RenraNex.Assemblies.Frame f)
                // if the axis start is lower than the end, mirror the z-coordinate
                if (f.Plane.Z.Dot(member.Axis.DirectionAtParameter(0).Cross(member.Normal).Normalized()) < -0.5)
                {
                    dimStyle.TextHorizontalAlignment = Rhino.DocObjects.TextHorizontalAlignment.Right;
                    translation_vector.Reverse();
                }

            var xform = Transform.Translation(translation_vector);
            plane.Transform(xform);
            return TextEntity.Create(member.Name, plane, dimStyle, false, 0, 0);
        }
    }
}
