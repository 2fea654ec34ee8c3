/*
 * Builds Rhino display geometry for a member by sweeping its member type's polyline profile along
 * each axis segment. The profile is placed on a plane at the segment start, then projected along
 * the segment direction onto start and end planes, which subclasses may override to slant the
 * ends. Each pair of consecutive profile points becomes one side face. Meshes join those sides as
 * quads, while breps loft them and, at higher detail levels, cut closed punch-operation curves out
 * of each face and shell the result by the material thickness. Tolerances and dimension styles are
 * read from, and added to, the active Rhino document.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.Extensions;
using RenraNex.Members;
using RenraNex.Members.StudMemberTypeHelpers;
using RenraNex.Operations;
using STUDIO.Core.Geometry.Enums;
using STUDIO.Core.Utility.Units;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.RhinoCommon.RhinoGeometryExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexRhinoCommon.Visualization
{
	public class RhinoMemberTypeVisualizer : IRhinoMemberTypeVisualizer
	{
		public virtual List<Curve> GetCurves(Member member)
		{
			// All curves from OperationCurves are converted; nothing is filtered per segment here.
			var opCurves = new OperationCurves3d(member);

			var curves = new List<Curve>();

			curves.AddRange(
				opCurves
					.OperationCurves
					.Select(c => c.ToRhinoCurve())
			);

			return curves;
		}

		public List<Brep> GetBreps(Member member, MemberMeshDetailLevel detailLevel)
		{
			// The active document's absolute tolerance drives the joining, boolean and offset
			// steps below, so results depend on the open model.
			var tol = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

			var breps = new List<Brep>();

			breps.AddRange(member.Axis.Segments.SelectMany(segment => GetSegmentBrep(member, segment, detailLevel, tol)));

			return breps;
		}

		public virtual Mesh GetMesh(Member member, MemberMeshDetailLevel detailLevel)
		{
			var mesh = new Mesh();

			// Each segment is meshed on its own and appended, so segment meshes are not welded to
			// each other at shared ends.
			foreach (var segment in member.Axis.Segments)
			{
				var segMesh = GetSegmentMesh(member, segment);

				mesh.Append(segMesh);
			}

			return mesh;
		}

		public virtual TextEntity GetLabel(Member member)
		{
			if (member.MemberType is null)
			{
				throw new InvalidOperationException("MemberType was null");
			}

			var mt = member.MemberType;

			var memberLabelPlane = mt
				.GetMemberLabelPlane(member)
				.ToRhinoPlane()
				.GetAlignedPlane(
					member.Axis
						.DirectionAtParameter(0)
						.ToRhinoVector3d());

			// The label moves along the axis start direction by 1.75 times the type height; a
			// height of 4, for example, shifts it 7 units.
			var offset = member.Axis.DirectionAtParameter(0) * mt.Height * 1.75;

			// One dimension style per member type name is kept in the document, created on first
			// use with a text height of 0.75 times the type height.
			var styleName = $"RenraNexDisplay::{mt.Name}_3D";
			var style = RhinoDoc.ActiveDoc.DimStyles.FindName(styleName);

			if (style is null)
			{
				var newStyle = new DimensionStyle
				{
					Name = styleName,
					TextHeight = mt.Height * 0.75,
					TextVerticalAlignment = TextVerticalAlignment.Middle,
					TextHorizontalAlignment = TextHorizontalAlignment.Left,
				};

				style = newStyle;

				RhinoDoc.ActiveDoc.DimStyles.Add(style, false);

				// Looked up again so the label uses the instance held by the document's style
				// table rather than the local object passed to Add.
				style = RhinoDoc.ActiveDoc.DimStyles.FindName(styleName);
			}

			if (member.Assembly is not null)
			{
				// The side vector (axis direction crossed with the axis normal) is compared with
				// the frame plane's Z. A dot product below -0.5 means it points more than 120
				// degrees away, and the text is then right-aligned.
				if (member.Assembly is Frame frame && frame.Plane.Z.Dot(member.Axis.DirectionAtParameter(0).Cross(member.Axis.NormalAt(0)).Normalized()) < -0.5)
				{
					// The override goes on a duplicate so the shared document style keeps its left
					// alignment for other members.
					style = style.Duplicate();

					style.TextHorizontalAlignment = TextHorizontalAlignment.Right;
					style.SetFieldOverride(DimensionStyle.Field.TextHorizontalAlignment);
				}
			}

			var xform = Transform.Translation(offset.ToRhinoVector3d());

			memberLabelPlane.Transform(xform);

			var textEntity = TextEntity.Create(member.Name, memberLabelPlane, style, false, 0.0, 0.0);

			textEntity.Justification = TextJustification.MiddleLeft;
			textEntity.DrawForward = false;

			return textEntity;
		}

		public virtual List<Curve> GetOutline(Member member, MemberMeshDetailLevel detailLevel)
		{
			var mesh = GetMesh(member, detailLevel);

			// The outline is the mesh's hard edges, so it follows the unwelded faces built by
			// GetMesh or by any override of it.
			return mesh.GetHardEdges().Select(l => new LineCurve(l)).ToList<Curve>();
		}

		/// <summary>
		/// Any unlisted detail level is treated as low.
		/// </summary>
		protected IEnumerable<Brep> GetSegmentBrep(Member member, MemberSegment segment, MemberMeshDetailLevel detailLevel, double tol) =>
			detailLevel switch
			{
				MemberMeshDetailLevel.Low => GetSegmentBrep_Low(member, segment, tol),
				MemberMeshDetailLevel.Medium => GetSegmentBrep_Medium(member, segment, tol),
				MemberMeshDetailLevel.High => GetSegmentBrep_High(member, segment, tol),
				_ => GetSegmentBrep_Low(member, segment, tol)
			};

		protected IEnumerable<Brep> GetSegmentBrep_Low(Member member, MemberSegment segment, double tol)
		{
			// OfType drops the null placeholders from GetFaceExtrusions before the side faces are
			// joined within tolerance.
			var rawBreps = Brep
				.JoinBreps(
					GetFaceExtrusions(member, segment)
						.OfType<Brep>(),
					tol
				);

			return PostProcessSegmentBrep_Low(rawBreps, member, segment, tol);
		}

		protected IEnumerable<Brep> GetSegmentBrep_Medium(Member member, MemberSegment segment, double tol)
		{
			var rawBreps = Brep
				.JoinBreps(
					GetMediumDetailBrepsByFace(member, segment, tol)
						.SelectMany(b => b),
					tol
				);

			return PostProcessSegmentBrep_Med(rawBreps, member, segment, tol);
		}

		protected IEnumerable<Brep> GetSegmentBrep_High(Member member, MemberSegment segment, double tol)
		{
			var rawBreps = Brep
				.JoinBreps(
					GetMediumDetailBrepsByFace(member, segment, tol)
						.SelectMany(b => b),
					tol
				);

			// Member types without a material thickness get the joined medium result as is,
			// without PostProcessSegmentBrep_High being called.
			if (member.MemberType is not IHasMaterialThickness material)
			{
				return rawBreps;
			}

			var unionBreps = new List<Brep>();

			foreach (var brep in rawBreps)
			{
				// Offsetting inward by the material thickness with solid set produces a shell
				// between the outer faces and their offset. If that fails, the unshelled brep is
				// kept.
				var offsets = Brep.CreateOffsetBrep(brep, -material.MaterialThickness, true, false, tol, out _, out _);

				if (offsets is null || offsets.Length == 0)
				{
					unionBreps.Add(brep);
					continue;
				}

				foreach (var side in offsets)
				{
					// Inward-oriented solids are flipped so each shell faces outward before its
					// coplanar faces are merged and subclasses post-process it.
					if (side.SolidOrientation == BrepSolidOrientation.Inward)
					{
						side.Flip();
					}

					side.MergeCoplanarFaces(tol);
				}

				var postProcessedBreps = PostProcessSegmentBrep_High(offsets, member, segment, tol);

				unionBreps.AddRange(postProcessedBreps);
			}

			return unionBreps;
		}

		protected virtual IEnumerable<Brep> PostProcessSegmentBrep_Low(IEnumerable<Brep> breps, Member member, MemberSegment segment, double tol) => breps; // Default implementation does nothing

		protected virtual IEnumerable<Brep> PostProcessSegmentBrep_Med(IEnumerable<Brep> breps, Member member, MemberSegment segment, double tol) => breps; // Default implementation does nothing

		protected virtual IEnumerable<Brep> PostProcessSegmentBrep_High(IEnumerable<Brep> breps, Member member, MemberSegment segment, double tol) => breps; // Default implementation does nothing

		private List<List<Brep>> GetMediumDetailBrepsByFace(Member member, MemberSegment segment, double tol)
		{
			// Converts the length tolerance to a parameter tolerance for matching operation
			// locations; for example, 0.01 on a member 100 long gives 0.0001.
			var paramTol = tol / member.Length;

			var faceExtrusions = GetFaceExtrusions(member, segment);

			// Only punch operations inside or on the boundary of this segment's domain are cut
			// into its faces.
			var operationsOnSegment = member
				.Operations
				.OfType<IMachine1dPunch>()
				.Where(op => segment.Domain.Contains(op.Location, paramTol) != Containment.Outside);

			var mp = new OperationCurves3d(member);

			var operationCurvesByFace = mp.Get3dOperationCurvesByFace(operationsOnSegment);

			var breps = new List<List<Brep>>();

			// Face i is paired by index with operationCurvesByFace[i], which is why
			// GetFaceExtrusions keeps null placeholders for degenerate edges.
			for (var i = 0; i < faceExtrusions.Count; i++)
			{
				var face = faceExtrusions[i];

				var operations = operationCurvesByFace[i].Select(c => c.ToRhinoCurve());

				breps.Add(GetFaceDetailedBreps(face, operations, tol));
			}

			return breps;
		}

		private static List<Brep> GetFaceDetailedBreps(Brep face, IEnumerable<Curve> remove, double tol)
		{
			if (face is null || !face.IsValid)
			{
				return new List<Brep>();
			}

			if (face.Surfaces.Count != 1)
			{
				throw new Exception("Expected single surface per face");
			}

			// Only closed curves are removed as holes and open ones are ignored; a face with no
			// closed cut comes back unchanged.
			var cuts = remove.Where(c => c.IsClosed);

			if (!cuts.Any())
			{
				return new List<Brep> { face };
			}

			if (face.Surfaces.FirstOrDefault() is null)
			{
				return new List<Brep> { face };
			}

			// Cuts are subtracted from the single outer boundary only, so inner loops of the face
			// are not carried over, and the planar rebuild needs a flat face.
			var outerLoops = face.Loops.Where(l => l.LoopType == BrepLoopType.Outer);

			if (outerLoops.Count() != 1)
			{
				throw new Exception("Expected single outer loop per face");
			}

			var outerLoop = outerLoops.First();

			var tempBreps = Brep.CreatePlanarBreps(
				Curve.CreateBooleanDifference(outerLoop.To3dCurve(), cuts, tol),
				tol);

			// When the boolean or planar rebuild yields nothing, an exception is thrown rather
			// than the uncut face being returned.
			if (tempBreps is null)
			{
				throw new Exception("Failed to create medium detail level brep");
			}

			var breps = new List<Brep>(tempBreps.Length);
			breps.AddRange(tempBreps);

			return breps;
		}

		private List<Brep> GetFaceExtrusions(Member member, MemberSegment segment)
		{
			// Shared with GetSegmentMesh: both point lists come from one profile, so they have the
			// same count and order and index i matches across the ends.
			var profile = GetProfileOnSegment(member, segment);

			var startPts = ProjectProfilePointsToPlane(segment, GetStartPlane(member, segment), profile);
			var endPts = ProjectProfilePointsToPlane(segment, GetEndPlane(member, segment), profile);

			var faces = new List<Brep>();

			// Each consecutive point pair is one side edge. A closed polyline repeats its first
			// point, so n corners give n edges.
			for (var i = 0; i < startPts.Count - 1; i++)
			{
				var startA = startPts[i];
				var startB = startPts[i + 1];

				var endA = endPts[i];
				var endB = endPts[i + 1];

				// An edge shorter than the tolerance at either end adds null instead of a face,
				// keeping list positions aligned with profile edges.
				if (startA.DistanceTo(startB) < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance ||
					endA.DistanceTo(endB) < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
				{
					faces.Add(null);

					continue;
				}

				var startEdge = new LineCurve(startA, startB);
				var endEdge = new LineCurve(endA, endB);

				// A straight loft between the two edges gives a ruled side face, slanted where a
				// miter plane tilts one end.
				var loft = Brep.CreateFromLoft(new Curve[] { startEdge, endEdge }, Point3d.Unset, Point3d.Unset, LoftType.Normal, false);

				faces.AddRange(loft);
			}

			return faces;
		}

		protected Mesh GetSegmentMesh(Member member, MemberSegment segment)
		{
			var profile = GetProfileOnSegment(member, segment);

			var startPts = ProjectProfilePointsToPlane(segment, GetStartPlane(member, segment), profile);
			var endPts = ProjectProfilePointsToPlane(segment, GetEndPlane(member, segment), profile);

			var mesh = new Mesh();

			// add vertices
			foreach (var pt in startPts)
			{
				mesh.Vertices.Add(pt);
			}

			foreach (var pt in endPts)
			{
				mesh.Vertices.Add(pt);
			}

			// add faces (sides)
			var ptCount = startPts.Count;
			// Start points come first and end points after, so an end index is the start index
			// plus ptCount. With 5 profile points, face 0 is (0, 1, 6, 5). No cap faces are added.
			for (var i = 0; i < ptCount - 1; i++)
			{
				var s1 = i;
				var s2 = i + 1;

				var e1 = i + ptCount;
				var e2 = i + 1 + ptCount;

				mesh.Faces.AddFace(s1, s2, e2, e1);
			}

			mesh.Normals.ComputeNormals();

			// Unwelding at angle 0 splits every edge so each face gets its own vertices and flat
			// shading. Normals are then recomputed for the split vertices and unused data
			// compacted.
			mesh.Unweld(0.0, true);

			mesh.Normals.ComputeNormals();

			mesh.Compact();

			return mesh;
		}

		private List<Point3d> ProjectProfilePointsToPlane(MemberSegment segment, Plane plane, Polyline profile)
		{
			// Points move along the segment direction rather than perpendicular to the plane, so a
			// tilted plane stretches the profile into an angled cut instead of shrinking it.
			var projectToDirection = segment.Direction.ToRhinoVector3d();

			var proj = Transform.ProjectAlong(plane, projectToDirection);

			var projectedPoints = new List<Point3d>();

			foreach (var p in profile)
			{
				var p2 = new Point3d(p);

				p2.Transform(proj);

				projectedPoints.Add(p2);
			}

			return projectedPoints;
		}

		/// <summary>
		/// The plane's x axis is the side vector and its y axis is the segment normal, so its
		/// normal runs along the segment direction and the section is square to the axis.
		/// </summary>
		protected virtual Plane GetStartPlane(Member member, MemberSegment segment)
		{
			var origin = segment.Axis.Start.ToRhinoPoint3d();
			var xAxis = segment.Direction.ToRhinoVector3d();
			var zAxis = segment.Normal.ToRhinoVector3d();
			var yAxis = Vector3d.CrossProduct(zAxis, xAxis);

			return new Plane(origin, yAxis, zAxis);
		}

		protected virtual Plane GetEndPlane(Member member, MemberSegment segment)
		{
			var origin = segment.Axis.End.ToRhinoPoint3d();
			var xAxis = segment.Direction.ToRhinoVector3d();
			var zAxis = segment.Normal.ToRhinoVector3d();
			var yAxis = Vector3d.CrossProduct(zAxis, xAxis);

			return new Plane(origin, yAxis, zAxis);
		}

		private Polyline GetProfileOnSegment(Member member, MemberSegment segment)
		{
			if (member.MemberType is null)
			{
				throw new InvalidOperationException("MemberType was null");
			}

			var basePlane = GetProfilePlaneAtParameter(segment, member, 0.0);

			// The profile is authored in world XY; mapping XY onto the profile plane puts its X
			// along the side vector and its Y along the segment normal.
			var xf = Transform.PlaneToPlane(Plane.WorldXY, basePlane);

			var curve = member.MemberType.Profile.ToRhinoCurve();

			curve.Transform(xf);

			// A polyline is required because side faces and mesh quads are built directly from its
			// vertices.
			if (!curve.TryGetPolyline(out var poly))
			{
				throw new Exception("Profile must be polyline");
			}

			return poly;
		}

		public Plane GetProfilePlaneAtParameter(MemberSegment segment, Member member, double t)
		{
			var y = segment.Direction.Cross(segment.Normal).ToRhinoVector3d();
			var z = segment.Normal.ToRhinoVector3d();

			var orig = segment.Axis.PointAtParameter(t).ToRhinoPoint3d();

			// The origin shifts by half the height along the normal and half the width sideways,
			// scaled by the justifications' integer values. A Y value of 1 gives -Height/2, an X
			// value of 1 gives no X offset, and an X value of 0 gives +Width/2.
			var misY = (0 - (int)member.YJustification) * member.MemberType.Height / 2.0;
			var offY = z * misY;

			var misX = (1 - (int)member.XJustification) * member.MemberType.Width / 2.0;
			var offX = y * misX;

			return new Plane(orig + offY + offX, y, z);
		}
	}
}
