/*
 * Builds a 2D elevation drawing of a frame's members on a given drawing plane and queues its parts
 * for baking into layers. Generate first builds five attribute sets from the base attributes. It
 * then fills five output lists: visible and hidden curves from a Rhino hidden-line computation of
 * each stud member's outline, translucent hatches of those outlines, name labels placed along each
 * member, and dashed hard-side lines for members whose flange faces the frame. Each list is
 * registered with its attributes, and BakeLayers later points each attribute set at its own
 * sublayer under the structure and frame layers. Members are shifted along the frame's negative Z
 * by their Priority, so members with lower Priority hide those with higher Priority.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Stud;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Operations;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Drawings;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.RhinoCommon.Styles;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Curve = Rhino.Geometry.Curve;
using Line = STUDIO.Core.Geometry.Line;
using Plane = Rhino.Geometry.Plane;
using Point3d = Rhino.Geometry.Point3d;
using Transform = Rhino.Geometry.Transform;

namespace RenraNexRhinoCommon.Drawing
{
    public class FrameDrawing : DrawingBase
    {
        public Frame Frame { get; set; }

        public List<Curve> VisibleCurves { get; private set; } = new List<Curve>();

        public List<Curve> HiddenCurves { get; private set; } = new List<Curve>();

        public List<TextEntity> Labels { get; private set; } = new List<TextEntity>();

        public List<Curve> HardSideCurves { get; private set; } = new List<Curve>();

        public List<Hatch> Hatches { get; private set; } = new List<Hatch>();

        public double LabelOffsetFromMember { get; set; }

        public double LabelOffsetAlongMember { get; set; }

        public ObjectAttributes VisibleAttributes { get; private set; }

        public ObjectAttributes HiddenAttributes { get; private set; }

        public ObjectAttributes TextAttributes { get; private set; }

        public ObjectAttributes HardSideAttributes { get; private set; }

        public ObjectAttributes HatchAttributes { get; private set; }

        /// <summary>
        /// Read from the active document when the object is constructed, not when Generate runs; it
        /// is used by the hidden-line, boolean, planar brep and hatch calls.
        /// </summary>
        private double Tolerance = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

        /// <summary>
        /// Only stores the frame and plane; the output lists start empty and every attribute set
        /// stays null until Generate runs CreateAttributes.
        /// </summary>
        public FrameDrawing(Frame frame, Plane drawingPlane) : base()
        {
            Frame = frame;
            DrawingPlane = drawingPlane;
        }

        public override DrawingBase Duplicate()
        {
            // Curves, labels and hatches are deep-copied so the copy can be transformed on its
            // own, but Frame and the five attribute objects are shared references, so BakeLayers
            // setting LayerIndex through either drawing changes both.
            return new FrameDrawing(Frame, DrawingPlane.Clone())
            {
                VisibleCurves = VisibleCurves.Select(x=>x.DuplicateCurve()).ToList(),
                HiddenCurves = HiddenCurves.Select(x => x.DuplicateCurve()).ToList(),
                Labels = Labels.Select(x => x.Duplicate() as TextEntity).ToList(),
                HardSideCurves = HardSideCurves.Select(x => x.DuplicateCurve()).ToList(),
                Hatches = Hatches.Select(x => x.Duplicate() as Hatch).ToList(),
                LabelOffsetFromMember = LabelOffsetFromMember,
                LabelOffsetAlongMember = LabelOffsetAlongMember,
                VisibleAttributes = VisibleAttributes,
                HiddenAttributes = HiddenAttributes,
                TextAttributes = TextAttributes,
                HardSideAttributes = HardSideAttributes,
                HatchAttributes = HatchAttributes,
                BakeObjects = this.DuplicateBakeObjects(),
                Scale = this.Scale,
            };
        }

        public override void Generate()
        {
            // Attributes must exist before the AddBakeObject calls below pair each list with them.
            // The Create steps append to the lists without clearing them, so a second Generate on
            // one instance adds the geometry again.
            CreateAttributes();
            CreateHiddenLineDrawing();
            CreateLabels();
            CreateHardSideLines();

            AddBakeObject(VisibleCurves, VisibleAttributes);
            AddBakeObject(HardSideCurves, HardSideAttributes);
            AddBakeObject(HiddenCurves, HiddenAttributes);
            AddBakeObject(Hatches, HatchAttributes);
            AddBakeObject(Labels, TextAttributes);
        }

        protected override void BakeLayers()
        {
            // Layer path is Drawings, then Structure_ plus the first member's structure name, then
            // Frame_ plus the frame name. The frame needs at least one member or the index throws,
            // and members from other structures still go under that first member's structure
            // layer.
            var structLayer = STUDIO_Layers.GetLayer("Structure_" + Frame.GetMembers()[0].Structure.Name, STUDIO_Layers.DrawingsLayer, null);
            var frameLayer = STUDIO_Layers.GetLayer("Frame_" + Frame.Name, structLayer, null);

            // Each lookup receives the matching attributes, and the returned index is written back
            // so baked objects of that kind land on that sublayer.
            var textLayer = STUDIO_Layers.GetLayer("Text", frameLayer, TextAttributes);
            TextAttributes.LayerIndex = textLayer.Index;

            var visibleLayer = STUDIO_Layers.GetLayer("Visible", frameLayer, VisibleAttributes);
            VisibleAttributes.LayerIndex = visibleLayer.Index;

            var hiddenLayer = STUDIO_Layers.GetLayer("Hidden", frameLayer, HiddenAttributes);
            HiddenAttributes.LayerIndex = hiddenLayer.Index;

            var hardsideLayer = STUDIO_Layers.GetLayer("HardSide", frameLayer, HardSideAttributes);
            HardSideAttributes.LayerIndex = hardsideLayer.Index;

            var hatchLayer = STUDIO_Layers.GetLayer("Hatch", frameLayer, HatchAttributes);
            HatchAttributes.LayerIndex = hatchLayer.Index;
        }

        private void CreateAttributes()
        {
            TextAttributes = BaseAttributes.Duplicate();
            TextAttributes.Name = Frame.Name;

            VisibleAttributes = BaseAttributes.Duplicate();
            VisibleAttributes.Name = Frame.Name;
            VisibleAttributes.PlotWeight = 0.18;

            HiddenAttributes = BaseAttributes.Duplicate();
            HiddenAttributes.Name = Frame.Name;
            // Hidden lines are drawn and plotted in light gray so they read as background.
            HiddenAttributes.ObjectColor = Color.LightGray;
            HiddenAttributes.PlotColor = Color.LightGray;

            HardSideAttributes = BaseAttributes.Duplicate();
            HardSideAttributes.Name = Frame.Name;
            HardSideAttributes.PlotColor = Frame.Color;
            HardSideAttributes.ObjectColor = Frame.Color;
            HardSideAttributes.PlotWeight = 0.4;
            // Hard-side lines use the frame colour, a heavier plot weight and a dashed linetype.
            HardSideAttributes.LinetypeIndex = STUDIO_Linetypes.Dash_1_1_.Index;

            HatchAttributes = BaseAttributes.Duplicate();
            HatchAttributes.Name = Frame.Name;

            // Alpha 20 of 255 keeps the frame's RGB but makes the hatch a faint tint of roughly
            // eight percent opacity.
            var transparentHatch = System.Drawing.Color.FromArgb(20, Frame.Color.R, Frame.Color.G, Frame.Color.B);

            HatchAttributes.PlotColor = transparentHatch;
            HatchAttributes.ObjectColor = transparentHatch;
        }

        private StudProfileFace GetMemberFace(Member m)
        {
            // Crosses the axis direction with the axis normal at mid-parameter and dots the result
            // with the frame normal. Example: direction along frame X and normal along frame Y
            // give Z, dot 1, so RightFlange; a normal along -Y gives -1, LeftFlange; a normal
            // along frame Z puts the cross product in the frame plane, dot near 0, so Web. The 0.1
            // band absorbs slight tilt.
            if (m.Axis.DirectionAtParameter(0.5).Cross(m.Axis.NormalAt(0.5)).Normalized().Dot(Frame.Plane.Z) > 0.1)
                return StudProfileFace.RightFlange;
            else if (m.Axis.DirectionAtParameter(0.5).Cross(m.Axis.NormalAt(0.5)).Normalized().Dot(Frame.Plane.Z) < -0.1)
                return StudProfileFace.LeftFlange;
            else return StudProfileFace.Web;
        }

        private Rhino.Geometry.Curve GetBendyTrackOutline(Member member)
        {
            // get outline of member using member plane but member axis direction at start for plane
            var iPlane = Frame.Plane.AlignXAxisWith(member.Axis.DirectionAtParameter(0));
            // Offsets the analytical axis by the full member height toward the side of the start
            // normal, since the direction point is start plus normal; only the first offset result
            // is kept.
            var axisCurve = member.Axis.Analytical.ToRhinoCurve();
            var startPoint = member.Axis.Start + member.Axis.NormalAt(0);
            return axisCurve.Offset(startPoint.ToRhinoPoint3d(), iPlane.Z.ToRhinoVector3d(), member.MemberType.Height, 0.001, 0.001, false, CurveOffsetCornerStyle.Sharp, CurveOffsetEndStyle.Flat).First();
        }
        private Rhino.Geometry.Curve GetBendyTrackHardSide(Member member)
        {
            // get outline of member using member plane but member axis direction at start for plane
            var iPlane = Frame.Plane.AlignXAxisWith(member.Axis.DirectionAtParameter(0));
            var axisCurve = member.Axis.Analytical.ToRhinoCurve();
            var startPoint = member.Axis.Start + member.Axis.NormalAt(0);
            // Same plane and side as the outline, but the offset is eight material thicknesses,
            // the same shift the straight hard-side line gets; the cast relies on the caller
            // having filtered for StudMemberType.
            var overhang = (member.MemberType as StudMemberType).MaterialThickness * 8;
            return axisCurve.Offset(startPoint.ToRhinoPoint3d(), iPlane.Z.ToRhinoVector3d(), overhang, 0.001, CurveOffsetCornerStyle.Sharp).First();
        }
        private bool IsBendyTrack(Member member)
        {
            // Counts as bendy track when the axis has more than one segment and its start normal
            // lies in the frame plane (absolute dot below 0.01).
            return member.Axis.Segments.Count > 1 && Math.Abs(member.Axis.NormalAt(0).Dot(Frame.Plane.Z)) < 0.01;
        }

        private void CreateHiddenLineDrawing()
        {
            var originPoint = Frame.Plane.Origin;
            var viewTarget = originPoint.ToRhinoPoint3d();

            var hatchReorient = Transform.PlaneToPlane(Frame.Plane.ToRhinoPlane(), DrawingPlane);
            var hatchProject = Transform.PlanarProjection(DrawingPlane);
            // Camera distance is the largest absolute Priority plus one, at least 10. Example:
            // priorities 0, 2 and -3 give 1, 3 and 4, so 4, raised to 10. Because members move by
            // minus Z times Priority, this keeps the camera in front of even the most forward
            // member. An empty member list makes Max throw.
            var highestStuds = Frame.GetMembers().Select(m => Math.Abs(m.Priority) + 1).Max();
            highestStuds = Math.Max(highestStuds, 10);
            var cameraLocation = (originPoint + Frame.Plane.Z * highestStuds).ToRhinoPoint3d();
            var viewport = new Rhino.DocObjects.ViewportInfo();
            // Parallel view from the camera back to the frame origin with frame Y as up, giving a
            // straight elevation of the frame.
            viewport.IsParallelProjection = true;
            var up = Frame.Plane.Y.ToRhinoVector3d();
            viewport.SetCameraDirection(viewTarget - cameraLocation);
            viewport.SetCameraLocation(cameraLocation);
            viewport.SetCameraUp(up);

            var hld = new Rhino.Geometry.HiddenLineDrawingParameters();
            hld.AbsoluteTolerance = Tolerance;
            hld.SetViewport(viewport);


            foreach (var member in Frame.GetMembers())
            {
                if (member.MemberType is StudMemberType m)
                {
                    // Straight members use a rectangle from their bounding box in a frame-aligned
                    // plane turned to the start direction; bendy track uses the offset outline
                    // instead.
                    var iPlane = Frame.Plane.AlignXAxisWith(member.Axis.DirectionAtParameter(0));
                    var oBox = member.GetBoundingBox(iPlane);
                    var oRectangle = new STUDIO.Core.Geometry.Rectangle(oBox.X, oBox.Y, iPlane);
                    var memberOutline = IsBendyTrack(member) ? GetBendyTrackOutline(member) : oRectangle.ToRhinoCurve();
                    // Shifting by Priority stacks members at different depths so the hidden-line
                    // pass can decide which one covers another.
                    var memberOffset = Transform.Translation(Frame.Plane.Z.Reverse().ToRhinoVector3d() * member.Priority);
                    var face = GetMemberFace(member);
                    // The face index comes from a punch operation built only to map the viewed
                    // face to an index. Open curves are dropped because they cannot cut a region
                    // from the outline.
                    var faceCurves = new RenraNex.Members.StudMemberTypeHelpers.OperationCurves3d(member).FaceCurves[new RenraNex.Stud.Operations.StudOperationPunch(face, 0, null).FaceIndex].Select(c => c.ToRhinoCurve()).Where(c => c.IsClosed).ToList();

                    var memberPlane = Frame.Plane.ToRhinoPlane();
                    memberPlane.Transform(memberOffset);

                    // Punch curves and outline are both flattened onto the member's shifted plane
                    // so the boolean operations work in one plane.
                    var projection = Rhino.Geometry.Transform.PlanarProjection(memberPlane);
                    faceCurves.ForEach(c => c.Transform(projection));

                    memberOutline.Transform(projection);
                    var memberOutlines = new Curve[] { memberOutline };
                    var outlineBreps = Rhino.Geometry.Brep.CreatePlanarBreps(memberOutline, Tolerance);

                    // Overlapping punch curves are merged first. When any remain, the outline
                    // becomes outline minus their union, which can give several curves, and the
                    // breps are rebuilt so holes show in both hidden-line and hatch output.
                    var overlaps = Curve.CreateBooleanUnion(faceCurves, Tolerance).Where(c => c != null);
                    if (overlaps.Any())
                    {
                        memberOutlines = Curve.CreateBooleanDifference(memberOutline, overlaps, Tolerance);
                        outlineBreps = Rhino.Geometry.Brep.CreatePlanarBreps(memberOutlines, Tolerance);
                    }

                    // Hatches use copies mapped from the frame plane to the drawing plane and then
                    // flattened onto it, which also removes the Priority shift; pattern index 0,
                    // rotation 0 and scale 1 are used.
                    var hatchCurves = memberOutlines.Select(c => c.DuplicateCurve()).ToList();
                    hatchCurves.ForEach(h => h.Transform(hatchReorient));
                    hatchCurves.ForEach(h => h.Transform(hatchProject));
                    var actualHatches = Hatch.Create(hatchCurves, 0, 0.0, 1.0, Tolerance);
                    Hatches.AddRange(actualHatches);

                    // Each region is tagged with the member name in the hidden-line input.
                    foreach (var brep in outlineBreps)
                        hld.AddGeometry(brep, member.Name);
                }
            }
            // The second argument enables multithreaded computation. Each segment is flattened to
            // world XY and then mapped into the drawing plane; segments that are neither Visible
            // nor Hidden are dropped.
            var hlds = Rhino.Geometry.HiddenLineDrawing.Compute(hld, true);
            foreach (var seg in hlds.Segments)
            {
                var curve = Rhino.Geometry.Curve.ProjectToPlane(seg.CurveGeometry, Rhino.Geometry.Plane.WorldXY);
                var transform = Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, DrawingPlane);
                curve.Transform(transform);

                switch (seg.SegmentVisibility)
                {
                    case Rhino.Geometry.HiddenLineDrawingSegment.Visibility.Visible:
                        VisibleCurves.Add(curve);
                        break;
                    case Rhino.Geometry.HiddenLineDrawingSegment.Visibility.Hidden:
                        HiddenCurves.Add(curve);
                        break;
                }
            }
        }

        public static Curve Get2DRepresentation(StudMemberType memberType, Member member)
        {
            // Builds a closed rectangle: the axis line projected onto the bottom face plane, plus
            // that line moved along the start normal by an effective height. C sections add the
            // lip width; U sections subtract two material thicknesses, e.g. height 92 and
            // thickness 1 give 90. The first point is repeated to close the polyline.
            var face = member.GetPlane(YJustification.Bottom, 0);
            var memberCurve = new Line(face.Project(member.Axis.Start), face.Project(member.Axis.End)).ToRhinoCurve();
            var height = memberType.Height;


            if (memberType.Section == StudSection.C)
                height += memberType.LipWidth;
            else if (memberType.Section == StudSection.U)
                height -= memberType.MaterialThickness * 2;

            var translation = Transform.Translation((member.Axis.NormalAt(0.0) * height).ToRhinoVector3d());
            var pt1 = memberCurve.PointAtStart;
            var pt2 = memberCurve.PointAtEnd;
            var pt3 = pt2;
            var pt4 = pt1;
            pt3.Transform(translation);
            pt4.Transform(translation);

            return new PolylineCurve(new List<Point3d>() { pt1, pt2, pt3, pt4, pt1 });
        }

        private void CreateLabels()
        {
            var drawingTransform = Transform.PlaneToPlane(Frame.Plane.ToRhinoPlane(), DrawingPlane);

            foreach (var member in Frame.GetMembers())
            {
                // Each connection blocks a parameter interval centred on the connection, with
                // half-width 0.75 times the connected member's height over this member's length.
                // Example: length 3000, connected height 90 at 0.5 gives 0.4775 to 0.5225.
                var memberTouchList = member.Connections.Select(c => (c.GetConnectionParameter(member.Id), c.GetOtherMember(member).MemberType)).Select(d => new Domain(d.Item1 - (d.Item2.Height / member.Length * .75), d.Item1 + (d.Item2.Height / member.Length * .75)));
                // Free intervals are Domain.Normal minus the blocked ones, keeping only those
                // wider than twice this member's height over its length, 0.06 for height 90 and
                // length 3000. With no connections the list is empty.
                var availableDomains = memberTouchList.Any() ? Domain.CreateDifference(Domain.Normal, memberTouchList).Where(d => d.Size > 2 * member.MemberType.Height / member.Length) : new List<Domain>();

                // Default parameter is 1.5 heights along, e.g. 0.045 for height 90 and length
                // 3000.
                var parameter = (member.MemberType.Height * 1.5 / member.Length);

                // If not enough space for label, put it at the end instead
                if (member.Length < parameter * 3)
                    parameter = (member.MemberType.Height * .25 / member.Length);

                // When a free interval exists it overrides both defaults: the label sits a quarter
                // height past that interval's start, e.g. 0 + 0.0075.
                if (availableDomains.Any())
                    parameter = availableDomains.First().Min + (member.MemberType.Height * .25 / member.Length);

                // Get location for label. Along member is X direction, from member is Y direction (to support bendy track redesign)
                var labelLocation = member.GetPlane(YJustification.Top, parameter).Project(member.Axis.PointAtParameter(parameter));
                var direction = member.Axis.DirectionAtParameter(0).Normalized();
                var distance = 0.0;
                var alongOffset = LabelOffsetAlongMember;
                var frontOffset = LabelOffsetFromMember;

                // Move point along member and perpendicular member
                var labelPlaneOrigin = labelLocation + direction * alongOffset;

                // Have to use a project to plane instead of grabbing the face of the member because geometrically we want to offset even if the label would project into the member
                var projection = Transform.PlanarProjection(Frame.Plane.ToRhinoPlane());
                // Projecting onto the frame plane removes any out-of-plane part of the point
                // before the front offset.
                labelPlaneOrigin.Transform(projection.ToStudioTransform());
                // Only flange-facing members get pushed along their start normal by
                // LabelOffsetFromMember; distance stays 0, so the push equals that offset.
                if (GetMemberFace(member) != StudProfileFace.Web)
                    labelPlaneOrigin += member.Axis.NormalAt(0).Normalized() * (distance + frontOffset);

                // Text X follows the member's start direction and Y is that direction crossed with
                // the frame normal; the plane is then carried into the drawing plane.
                var labelPlane = new Plane(labelPlaneOrigin.ToRhinoPoint3d(), direction.ToRhinoVector3d(), direction.Cross(Frame.Plane.Z).ToRhinoVector3d());
                labelPlane.Transform(drawingTransform);

                // Create a hardside text label with size and orientation criteria
                var style = RenraNexDimensionStyles.MemberTypeLabel(member.MemberType);
                // Text is the member name, sized and styled by the member type's label style.
                var memberLabel = TextEntity.Create(member.Name, labelPlane, style, false, 0, 0);

                Labels.Add(memberLabel);
            }
        }

        private void CreateHardSideLines()
        {
            var frameplane = Frame.Plane;

            var hardSidePlane = frameplane.ToRhinoPlane();

            var xform = Transform.ChangeBasis(Plane.WorldXY, hardSidePlane);
            var backToFront = Transform.ChangeBasis(DrawingPlane, Plane.WorldXY);

            // Only stud members are considered, and only flange-facing ones get a hard-side line.
            foreach (var member in Frame.GetMembers().Where(m => m.MemberType is StudMemberType))
            {
                // Check if member face is parallel to frame
                if (GetMemberFace(member) != StudProfileFace.Web)
                {
                    var memberFace = member.GetPlane(YJustification.Bottom, 0);
                    var memberCurve = new Line(memberFace.Project(member.Axis.Start), memberFace.Project(member.Axis.End)).ToRhinoCurve();

                    // The bottom-face line is moved eight material thicknesses along the start
                    // normal.
                    var offset = Transform.Translation((member.Axis.NormalAt(0).ToRhinoVector3d() * (member.MemberType as StudMemberType).MaterialThickness * 8));
                    memberCurve.Transform(offset);

                    // Bendy track discards the straight line and uses the offset curve from
                    // GetBendyTrackHardSide.
                    if (IsBendyTrack(member))
                        memberCurve = GetBendyTrackHardSide(member);

                    // Two change-of-basis transforms re-express the curve through the frame plane
                    // and then the drawing plane.
                    memberCurve.Transform(xform);
                    memberCurve.Transform(backToFront);

                    HardSideCurves.Add(memberCurve);
                }
            }
        }
    }
}
