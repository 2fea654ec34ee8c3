/*
 * Builds Rhino geometry for rib members. The solid is a planar region, made by offsetting the axis
 * sideways by the type width, which is then extruded along the normal by the height. It also
 * builds a coarse mesh of that solid, the 3D curves of the member's rib operations, a strip
 * centred on the axis and a name label.
 */
using Rhino.Geometry;
using STUDIO.Core.Geometry.Extensions;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Operations.RibOperations;
using System.Collections.Generic;
using System.Linq;
using Line = Rhino.Geometry.Line;

namespace RenraNexRhinoCommon.Extensions
{
    public static class RibMemberTypeExtensions
    {
        public static List<Brep> GetBrep(this RibMemberType memberType, Member member)
        {
            var normal = member.Normal;
            var dir = member.Axis.DirectionAtParameter(0);
            var dir2 = normal.Cross(dir).Normalized();

            var curve = member.Axis.ToCurve();
            // Adding the unit sideways vector to the start point gives the point that tells Offset
            // which side to offset toward.
            var base_point = member.Axis.PointAtParameter(0) + dir2;
            var tol = 0.001;
            // The offset distance is the type width, measured in the plane whose normal is the
            // member normal; its result must bound an area for CreatePlanarBreps below.
            var planar_part = curve.Offset(base_point.ToPoint3d(), normal.ToVector3d(), memberType.Width, tol, tol, false, CurveOffsetCornerStyle.Sharp, CurveOffsetEndStyle.Flat);
            var extrussion_path = new LineCurve(member.Axis.Start.ToPoint3d(), (member.Axis.Start + member.Normal * memberType.Height).ToPoint3d());
            // The first face of the first planar Brep is extruded along the path with caps, which
            // gives a closed solid.
            var brep = Brep.CreatePlanarBreps(planar_part, tol)[0].Faces[0].CreateExtrusion(extrussion_path, true);

            return new List<Brep> { brep };
        }

        public static Mesh GetMesh(this RibMemberType memberType, Member member)
        {
            Brep brep = memberType.GetBrep(member)[0];
            Mesh mesh = new Mesh();
            var submeshes = Mesh.CreateFromBrep(brep, new MeshingParameters(0));
            foreach (var s in submeshes) { mesh.Append(s); }
            return mesh;
        }

        public static List<Curve> GetMemberCurves(this RibMemberType memberType, Member member)
        {
            // Only RibOperation entries contribute, and their 3D curves are flattened into one
            // list, which is empty when there are none.
            return member.Operations
                .Where(op => op is RibOperation)
                .Select(op => op as RibOperation)
                .SelectMany(op => op.Get3dCurves(member))
                .Select(c => c.ToCurve())
                .ToList();
        }

        public static GeometryBase Get2DRepresentation(this RibMemberType memberType, Member member)
        {
            var line = (member.Axis as STUDIO.Core.Geometry.Line).ToRhinoLineCurve();
            // Shifting back by half centres the strip on the axis: a height of 40 spans -20 to +20
            // along the normal.
            var ExtrusionVector = member.Normal.ToVector3d() * memberType.Height;
            var two_D_representation = Surface.CreateExtrusion(line, ExtrusionVector);
            var xform = Transform.Translation(ExtrusionVector * -0.5);
            two_D_representation.Transform(xform);
            return two_D_representation;
        }

        public static TextEntity GetMemberLabel(this RibMemberType memberType, Member member)
        {
            var plane = memberType.GetMemberLabelPlane(member).ToRhinoPlane();
            var translation_vector = plane.XAxis * memberType.Height * 1.25;

            var dimStyle = new Rhino.DocObjects.DimensionStyle();
            // No corner radius is subtracted here: a height of 40 gives a text height of 30 and a
            // label offset of 50.
            dimStyle.TextHeight = memberType.Height * 0.75;
            dimStyle.TextVerticalAlignment = Rhino.DocObjects.TextVerticalAlignment.Middle;
            dimStyle.TextHorizontalAlignment = Rhino.DocObjects.TextHorizontalAlignment.Left;

            // A dot product below -0.5 (more than 120 degrees between the frame Z and axis
            // direction × normal) right-aligns the text and moves the label to the other side.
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
