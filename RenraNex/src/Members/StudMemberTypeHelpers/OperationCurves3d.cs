/*
 * Builds world-space curves for a member's punch operations, grouped by the index of the profile
 * face each shape sits on. The constructor keeps only punches that have a type and a location
 * between zero and the member length, then passes them through Get3dOperationCurvesByFace. That
 * method merges the per-operation results of GetOperationCurves. Each 2D shape is drawn on a face
 * plane from the profile and moved into the member's frame at the operation location. Stud types
 * use a generated cross-section, and other types use their own profile converted to a polyline.
 */
using RenraNex.Operations;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Members.StudMemberTypeHelpers {
    public class OperationCurves3d {

        private Member _member;
        private IMemberType _type;
        /// <summary>
        /// A new list is built on every read, so changing it does not change FaceCurves.
        /// </summary>
        public List<ICurve> OperationCurves => FaceCurves.SelectMany(x => x.Value).ToList();
        public Dictionary<int, List<ICurve>> FaceCurves { get; private set; }

        public OperationCurves3d(Member member) {

            if (member.MemberType == null)
                throw new InvalidOperationException("Can't create operation curves for Member without an assigned MemberType");

            _type = member.MemberType;

            if (_type == null)
                throw new InvalidOperationException("Can't create stud operation curves for Member that does not have a StudMemberType");

            _member = member;

            // OfType on the class Machine1dPunch drops any other IMachine1dPunch implementation,
            // and the location is compared with Length the same way it is later used as an axis
            // parameter.
            var operations = _member.Operations.OfType<Machine1dPunch>().Where(op => op.Type != null && op.Location >= 0 && op.Location <= member.Length);

            FaceCurves = Get3dOperationCurvesByFace(operations);
        }

        public Dictionary<int, List<ICurve>> Get3dOperationCurvesByFace(IEnumerable<IMachine1dPunch> operations) {

            Polyline profile = GetProfile(_type);

            // Creating an empty list for every segment keeps each face key present even when no
            // operation touches that face.
            Dictionary<int, List<ICurve>> faceCurves = Enumerable.Range(0, profile.Segments.Count).ToDictionary(face => face, face => new List<ICurve>());

            foreach (var operation in operations) {
                // Each call builds the profile again and returns its own per-face lists, which are
                // appended here.
                var operationCurves = GetOperationCurves(_member, _type, operation);
                foreach (var faceCurve in operationCurves)
                    faceCurves[faceCurve.Key].AddRange(faceCurve.Value);
            }

            return faceCurves;
        }

        public static Dictionary<int, List<ICurve>> GetOperationCurves(Member member, IMemberType type, IMachine1dPunch operation) {

            Polyline profile = GetProfile(type);
            Dictionary<int, List<ICurve>> faceCurves = Enumerable.Range(0, profile.Segments.Count).ToDictionary(face => face, face => new List<ICurve>());

            if (operation.Type == null)
                return faceCurves;

            foreach (var shape in operation.Type.Shapes) {

                var orientPlane = GetOrientPlane(member, type, shape, operation.Location);

                if (orientPlane == null) //i.e. an oriented plane could not be created - eg profile is zero length
                    continue;

                var curve = To3d(shape.Shape, orientPlane);
                faceCurves[shape.FaceIndex].Add(curve);
            }
            return faceCurves;
        }

        private static Plane GetOrientPlane(Member member, IMemberType type, IFeatureFaceShape shape, double parameter) {

            // A face index outside the profile's segment range fails here, before the dictionary
            // lookup in the caller.
            var faceLine = GetProfile(type).Segments[shape.FaceIndex];
            if (faceLine.Length < 0.001)
                return null;

            var faceDir = faceLine.Direction.Normalized();
            // The origin sits at parameter FaceJustification along the face segment and is then
            // shifted FaceOffset along the face direction.
            var faceOrigin = faceLine.PointAtParameter(shape.FaceJustification) + faceDir * shape.FaceOffset;

            var facePlane = new Plane(faceOrigin, faceDir, Vector3d.WorldZ);

            var opPt = member.Axis.PointAtParameter(parameter);
            var opNorm = member.Axis.NormalAt(parameter);
            // The reversed axis direction and the axis normal give the horizontal direction
            // through their cross product, which becomes the frame's X axis.
            var opDir = member.Axis.DirectionAtParameter(parameter).Normalized().Reverse();
            var opHorizDir = opNorm.Cross(opDir).Normalized();

            // The justification enums are cast to ints. With Width 90, an XJustification of 0
            // gives +45, 1 gives 0 and 2 gives -45. With Height 40, a YJustification of 1 gives
            // -20.
            double memberYMove = (0 - (int)member.YJustification) * type.Height / 2;
            double memberXMove = (1 - (int)member.XJustification) * type.Width / 2;

            var orientPlane = Transform.CreateWorldToPlaneTransform(new Plane(opPt + opNorm * memberYMove + opHorizDir * memberXMove, opHorizDir, opNorm));
            facePlane.Transform(orientPlane);

            return facePlane;
        }

        private static Polyline GetProfile(IMemberType type) {
            ICurve profile = type is StudMemberType stud ? CreateStudProfile(stud) : type.Profile;

            // Accepts a Polyline as is, converts a Rectangle, and turns a Line into a two-point
            // polyline. Any other curve falls through to null and the exception.
            var polyline = profile as Polyline
                           ?? (profile as Rectangle)?.ToPolyline()
                           ?? (profile is Line line ? new Polyline(new List<Point3d>(2) { line.Start, line.End }) : null);

            if (polyline == null)
                throw new InvalidOperationException("Must be polyline profile");

            return polyline;
        }

        private static ICurve To3d(IGeometry2d elem, Plane plane) {
            // Rectangles go through a 2D polyline first. Any shape type not listed throws.
            return elem switch {
                Rectangle2d rect => rect.ToPolyline2d().To3d(plane),
                Circle2d circle => circle.To3d(plane),
                Polyline2d poly => poly.To3d(plane),
                Line2d line => line.To3d(plane),
                _ => throw new NotImplementedException("Unsupported 2D geometry type for extrusion to 3D")
            };
        }

        /// <summary>
        /// Returns six points and so five faces. With Width 90, LipWidth 10 and Height 40, the
        /// default section runs (-35,40), (-45,40), (-45,0), (45,0), (45,40), (35,40). A U section
        /// instead splits each side at Height minus LipWidth, at (±45,30), so it keeps the same
        /// five face indices.
        /// </summary>
        public static Polyline CreateStudProfile(StudMemberType type) {
            Vector3d HalfWidth = Vector3d.WorldX * type.Width / 2;
            Vector3d WidthMinusLip = HalfWidth - Vector3d.WorldX * type.LipWidth;

            Vector3d NegHalfWidth = (-1.0) * HalfWidth;
            Vector3d NegWidthMinusLip = (-1.0) * WidthMinusLip;

            Vector3d Depth = Vector3d.WorldY * type.Height;

            if (type.Section == StudSection.U) {
                Vector3d TopFlangeZ = Depth;
                Depth = Vector3d.WorldY * (type.Height - type.LipWidth);
                return new Polyline(new List<Point3d>(6) { (Point3d)(TopFlangeZ + NegHalfWidth), (Point3d)(Depth + NegHalfWidth), (Point3d)NegHalfWidth, (Point3d)HalfWidth, (Point3d)(Depth + HalfWidth), (Point3d)(TopFlangeZ + HalfWidth) });
            }

            return new Polyline(new List<Point3d>(6) { (Point3d)(Depth + NegWidthMinusLip), (Point3d)(Depth + NegHalfWidth), (Point3d)NegHalfWidth, (Point3d)HalfWidth, (Point3d)(Depth + HalfWidth), (Point3d)(Depth + WidthMinusLip) });
        }
    }
}
