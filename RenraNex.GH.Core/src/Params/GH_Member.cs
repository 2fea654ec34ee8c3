/*
 * Wraps a Member as Grasshopper geometry that can be previewed, baked, transformed and built from
 * straight or polyline curves. Preview geometry comes from RhinoMemberVisualizer on first use and
 * is kept in private fields, so later redraws reuse it: a high-detail mesh, its hard edges as
 * NURBS curves, member curves and a label. Bounds come from the member's own box against the XY
 * plane. Any transform works on a duplicated member and returns a new wrapper whose caches start
 * empty.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNex.Members;
using RenraNex.Rhino.Core.Visualization;
using RenraNex.Projects;
using STUDIO.Core.Visualization;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.RhinoCommon.RhinoGeometryExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.GH.Core.Params
{
    public class GH_Member : GH_RenraNexObjectGeometricGoo<Member>, IGH_BakeAwareData, IGH_PreviewData
    {
        /// <summary>
        /// These caches are filled on first access and never cleared here, so they describe
        /// whichever Value was held at that moment.
        /// </summary>
        private Mesh? _memberMesh;
        private List<Curve>? _meshEdges;
        private List<Curve>? _memberCurves;
        private TextEntity? _memberLabel;

        public override bool IsValid => Value != null;
        public override string TypeName => "Member";
        public override string TypeDescription => "RenraNex Member";
        public BoundingBox ClippingBox => Boundingbox;

        public override BoundingBox Boundingbox => Value.GetBoundingBox(STUDIO.Core.Geometry.Plane.XY).ToRhinoBox().BoundingBox;

        private Mesh? MemberMesh => _memberMesh ??= RhinoMemberVisualizer.GetMesh(Value, MemberMeshDetailLevel.High);
        private List<Curve>? MeshEdges
        {
            get
            {
                // Edges are derived from the mesh, so they stay null while no mesh can be built,
                // and a null result is computed again on the next access.
                if (_meshEdges is null && MemberMesh is not null)
                {
                    _meshEdges = MemberMesh.GetHardEdges().Select(e => e.ToNurbsCurve()).ToList();
                }

                return _meshEdges;
            }
        }

        private List<Curve>? MemberCurves => _memberCurves ??= RhinoMemberVisualizer.GetCurves(Value);
        
        private TextEntity? MemberLabel
        {
            get
            {
                if (_memberLabel is null)
                {
                    _memberLabel = RhinoMemberVisualizer.GetLabel(Value);
                }

                return _memberLabel;
            }
        }
        public GH_Member()
        {
        }
        public GH_Member(Member member)
        {
            Value = member;
        }
        /// <summary>
        /// Duplicate passes the current Value to the new wrapper without calling Member.Duplicate,
        /// unlike Transform.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_Member(Value);
        public override bool CastFrom(object source)
        {
            if (source == null)
            {
                return false;
            }

            if (source is GH_Curve crv)
            {
                var geo = crv.Value;
                // Only curves that are straight, or that can be read as a polyline, become
                // members, and the converted curve is cast to ISegmentedCurve; an arc, for
                // example, fails both tests. Every other source, including another member wrapper,
                // returns false without the base conversion.
                if (geo.IsLinear() || geo.TryGetPolyline(out _))
                {
                    Value = new Member((STUDIO.Core.Geometry.ISegmentedCurve)geo.ToStudioCurve());
                    return true;
                }
            }

            return false;
        }
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            // Without a mesh, the member falls back to drawing its analytical axis, if it has one,
            // in the preview material's diffuse color.
            if (MemberMesh is not null)
            {
                var material = new DisplayMaterial();
                material.Diffuse = Value.Color;
                // The label is black on a light member color and white otherwise, so it stays
                // readable against the shaded mesh; edges are always drawn black.
                var curveColor = Value.Color.IsLight() ? System.Drawing.Color.Black : System.Drawing.Color.White;


                args.Pipeline.DrawMeshShaded(MemberMesh, material);
                
                foreach (var meshEdge in MeshEdges)
                {
                    if(meshEdge  is not null)
                    {
                        args.Pipeline.DrawCurve(meshEdge, System.Drawing.Color.Black);
                    }
                }

                if (MemberLabel is not null)
                {
                    args.Pipeline.DrawAnnotation(MemberLabel, curveColor);
                }
            }
            else
            {
                if (Value.Axis.Analytical != null)
                {
                    args.Pipeline.DrawCurve(Value.Axis.Analytical.ToRhinoCurve(), args.Material.Diffuse);
                }
            }
  
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // Wires are skipped entirely when member curves cannot be produced, even if mesh edges
            // exist.
            if(MemberCurves == null)
            {
                return;
            }

            var curveColor = Value.Color.IsLight() ? System.Drawing.Color.Black : System.Drawing.Color.White;

            foreach ( var meshEdge in MeshEdges ?? new List<Curve>())
            {
                if(meshEdge is not null)
                {
                    args.Pipeline.DrawCurve(meshEdge, System.Drawing.Color.Black);
                }
            }

            foreach (var memberCurve in MemberCurves)
            {
                if(memberCurve is not null)
                {
                    args.Pipeline.DrawCurve(memberCurve, curveColor);
                }
            }

        }


        public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            // The out parameter is set first because it must hold a value on the early false
            // return.
            obj_guid = Guid.Empty;

            if (Value is null)
            {
                return false;
            }

            return BakeUtility.BakeMember(Value, doc, att, out obj_guid);
        }

        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Member(Value);

        /// <summary>
        /// The box is read from a transformed copy, so the held member is left unchanged.
        /// </summary>
        public override BoundingBox GetBoundingBox(Transform xform) => Transform(xform).Boundingbox;

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            var member = Value.Duplicate();
            member.Transform(xform.ToStudioTransform());
            return new GH_Member(member);
        }
    }

}
