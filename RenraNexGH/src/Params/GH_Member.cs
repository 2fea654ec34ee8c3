/*
 * Wraps a structural member so Grasshopper can preview, bake, transform and cast it. Its mesh,
 * hard edges, member curves and label come from the member and are each built once, on first use,
 * then cached for the life of this wrapper. The caches are never cleared; Transform avoids stale
 * ones by returning a new wrapper around a transformed copy. A linear or polyline curve can be
 * cast into a new member.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.Core.Enumerations;
using STUDIO.Core.Geometry;
using STUDIO.Core.Interfaces.Geometry;
using STUDIO.Core.Units;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.RhinoCommon.RhinoGeometryExtensions;
using RenraNex.Members;
using RenraNexGH.Utility;
using RenraNexRhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Params
{

    public class GH_Member : GH_RenraNexObjectGeometricGoo<Member>, IGH_BakeAwareData, IGH_PreviewData
    {
        /// <summary>
        /// Lazy caches filled by the private properties below; a null means the value has not been
        /// built yet.
        /// </summary>
        private Mesh _memberMesh;
        private List<Curve> _meshEdges;
        private List<Curve> _memberCurves;
        private TextEntity _memberLabel;

        public override bool IsValid => Value != null;
        public override string TypeName => "Member";
        public override string TypeDescription => "RenraNex Member";

        public BoundingBox ClippingBox => Boundingbox;

        public override BoundingBox Boundingbox
        {
            get
            {
                // The box is taken in the world XY plane; the fallbacks below run only when the
                // member gives no box.
                Box box = Value.GetBoundingBox(Plane.WorldXY.ToSFPlane());

                if (box != null)
                {
                    return box.ToRhinoBox().BoundingBox;
                }

                // Tests the field rather than the property, so getting the bounds never forces a
                // mesh to be built; it uses the mesh only if a preview already made one.
                if (_memberMesh != null)
                {
                    return MemberMesh.GetBoundingBox(false);
                }

                if (Value.AnalyticalAxis != null)
                {
                    return Value.AnalyticalAxis.ToCurve().GetBoundingBox(false);
                }

                // With no box, mesh or axis, an empty bounding box is returned.
                return new BoundingBox();
            }
        }

        private Mesh MemberMesh
        {
            get
            {
                // If GetMesh returns null, nothing is cached and the next access calls it again.
                if (_memberMesh == null) { _memberMesh = Value.GetMesh(); }
                return _memberMesh;
            }
        }

        private List<Curve> MeshEdges
        {
            get
            {
                // Edges are built only when a mesh exists; without one this stays null, which the
                // callers check.
                if (_meshEdges == null && MemberMesh != null) { _meshEdges = MemberMesh.GetHardEdges().Select<Line, Curve>(e => e.ToNurbsCurve()).ToList(); }
                return _meshEdges;
            }
        }

        private List<Curve> MemberCurves
        {
            get
            {
                if (_memberCurves == null) { _memberCurves = Value.GetMemberCurves(); }
                return _memberCurves;
            }
        }

        private TextEntity MemberLabel
        {
            get
            {
                if (_memberLabel == null) { _memberLabel = Value.GetMemberLabel(); }
                return _memberLabel;
            }
        }

        public GH_Member() { }

        public GH_Member(Member member)
        {
            // The member is copied, so the wrapper never shares the caller's object; Duplicate and
            // Transform both rely on this.
            Value = member.Duplicate();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_Member(Value);
        }

        public override bool CastFrom(object source)
        {
            if (source == null) { return false; }

            if (source is GH_Curve ghCurve)
            {
                var crv = ghCurve.Value;
                // Curves that are neither linear nor convertible to a polyline are rejected, and
                // the cast returns false.
                if (crv.IsLinear() || crv.TryGetPolyline(out _))
                {
                    Value = new Member(crv.ToSFCurve(), "");
                    return true;
                }
            }

            return false;
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            // With a mesh, it draws a light gray shaded body with black hard edges and the label;
            // otherwise only the analytical axis, in the preview material's color.
            if (MemberMesh != null)
            {
                var material = new Rhino.Display.DisplayMaterial() { Diffuse = Color.LightGray };
                args.Pipeline.DrawMeshShaded(MemberMesh, material);

                foreach (Curve e in MeshEdges)
                {
                    if (e != null)
                    {
                        args.Pipeline.DrawCurve(e, Color.Black);
                    }
                }

                if (MemberLabel != null)
                {
                    args.Pipeline.DrawAnnotation(MemberLabel, Color.Black);
                }
            }
            else
            {
                if (Value.AnalyticalAxis != null)
                {
                    args.Pipeline.DrawCurve(Value.AnalyticalAxis.ToCurve(), args.Material.Diffuse);
                }
            }
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // Returning early here also skips the mesh edges, so a member with no member curves
            // draws no wires at all.
            if (MemberCurves == null)
            { return; }

            if (MeshEdges != null)
            {
                foreach (var e in MeshEdges)
                {
                    if (e != null)
                    {
                        args.Pipeline.DrawCurve(e, Color.Black);
                    }
                }
            }

            foreach (var curve in MemberCurves)
            {
                if (curve != null)
                {
                    args.Pipeline.DrawCurve(curve, Color.Red);
                }
            }
        }

        public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            obj_guid = Guid.Empty;

            if (Value == null)
            {
                return false;
            }

            // obj_guid stays Guid.Empty when there is no member; otherwise the bake helper sets it
            // and the result.
            return BakeUtility.BakeMember(Value, doc, att, out obj_guid);
        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_Member(Value);
        }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            // The bounds come from a fully transformed copy, so this costs a full copy and
            // transform on each call.
            var transformed = Transform(xform);
            return transformed.Boundingbox;
        }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            // The copy is transformed, never the wrapped member; the new wrapper then copies it
            // again in its constructor.
            Member member = Value.Duplicate();
            member.Transform(xform.ToSFTransform());

            return new GH_Member(member);
        }
    }
}
