/*
 * Wraps an IAssembly as Grasshopper data and draws it in the Rhino viewport. Four caches are
 * filled from Value.GetMembers() the first time each is read and then reused: one joined mesh, its
 * hard edges as NURBS curves, the members' curves and the members' labels. The clipping box is not
 * cached; it is recomputed from member axes and section sizes on every read. The mesh preview
 * draws the mesh shaded in DisplayColor with black edges, red member curves and labels that
 * contrast with DisplayColor. The wire preview draws only the edges and the red curves.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using RenraNex.Assemblies;
using STUDIO.Core.Visualization;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.RhinoCommon.RhinoGeometryExtensions;
using RenraNexRhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Params
{
    public class Assembly_GH : GH_Goo<IAssembly>, IGH_PreviewData
    {
        /// <summary>
        /// Each cache field stays null until its property is first read, and nothing in this class
        /// resets it afterwards.
        /// </summary>
        private Mesh _assemblyMesh;
        private List<Curve> _meshEdges;
        private List<Curve> _memberCurves;
        private List<TextEntity> _memberLabels;

        private Mesh AssemblyMesh
        {
            get
            {
                if (_assemblyMesh == null)
                {
                    // The mesh is created before the loop, so the getter never returns null, and
                    // the AssemblyMesh != null checks in both draw methods always pass.
                    _assemblyMesh = new Mesh();

                    var members = Value.GetMembers();

                    foreach (var m in members)
                    {
                        var m_mesh = m.GetMesh();
                        // Members whose GetMesh returns null are skipped, so an assembly with no
                        // meshable members gives an empty mesh.
                        if (m_mesh != null) _assemblyMesh.Append(m_mesh);
                    }
                }
                return _assemblyMesh;
            }
        }

        private List<Curve> MeshEdges
        {
            get
            {
                if (_meshEdges == null && AssemblyMesh != null)
                {
                    // Reading AssemblyMesh here builds the mesh cache first if it is needed. Each
                    // hard edge goes through ToNurbsCurve so the list holds Curve objects the
                    // pipeline can draw.
                    _meshEdges = AssemblyMesh.GetHardEdges().Select(e => e.ToNurbsCurve()).ToList();
                }

                return _meshEdges;
            }
        }

        private List<Curve> MemberCurves
        {
            get
            {
                if (_memberCurves == null)
                {
                    _memberCurves = new List<Curve>();

                    var members = Value.GetMembers();

                    foreach (var m in members)
                    {
                        var mCurves = m.GetMemberCurves();
                        // A member that returns a null collection is skipped. Null curves inside a
                        // collection are still added and are filtered out at draw time.
                        if (mCurves != null)
                        {
                            _memberCurves.AddRange(mCurves);
                        }
                    }
                }
                return _memberCurves;
            }
        }

        private List<TextEntity> MemberLabels
        {
            get
            {
                if (_memberLabels == null)
                {
                    _memberLabels = new List<TextEntity>();

                    var members = Value.GetMembers();

                    foreach (var m in members)
                    {
                        var mText = m.GetMemberLabel();
                        if (mText != null) _memberLabels.Add(mText);
                    }
                }
                return _memberLabels;
            }
        }

        public System.Drawing.Color DisplayColor { get; set; }

        public Assembly_GH() { }
        public Assembly_GH(IAssembly assembly)
        {
            Value = assembly;
            // DisplayColor is taken from the assembly only here; the parameterless constructor and
            // CastFrom leave it as it was.
            DisplayColor = assembly.Color;
        }

        public override bool IsValid => Value != null;

        public override string TypeName => "Assembly GH";

        public override string TypeDescription => "RenraNex Structure";

        /// <summary>
        /// The copy shares the same IAssembly and starts with empty caches, because the constructor
        /// sets only Value and DisplayColor.
        /// </summary>
        public override IGH_Goo Duplicate() => new Assembly_GH(Value);

        /// <summary>
        /// Only a Structure_GH is accepted, and its Value is taken over; DisplayColor and any
        /// caches already filled stay unchanged.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source == null) return false;

            var structureGoo = source as Structure_GH;

            if (structureGoo != null)
            {
                Value = structureGoo.Value;
                return true;
            }

            return false;
        }

        public override string ToString() => Value.ToString();

        public BoundingBox ClippingBox
        {
            get
            {
                var members = Value.GetMembers();

                // Each member adds the two endpoints of its axis, so before inflation the box
                // spans member centerlines only.
                var bbox = new BoundingBox(members.SelectMany(m => new List<Point3d> { m.Axis.Start.ToPoint3d(), m.Axis.End.ToPoint3d() }));

                // When an assembly has no members, width and height fall back to their default.
                var maxWidth = members.Select(m => m.MemberType.Width).DefaultIfEmpty().Max();
                var maxHeight = members.Select(m => m.MemberType.Height).DefaultIfEmpty().Max();
                var displacement = Math.Max(maxWidth, maxHeight);

                // Inflating by the largest width or height leaves room for section depth around
                // the axes. For example, widths 90 and 140 with heights 240 and 190 give 240 on
                // every side.
                bbox.Inflate(displacement);

                return bbox;
            }
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            if (AssemblyMesh != null)
            {
                // A new material is built on each call, so a changed DisplayColor shows on the
                // next redraw without rebuilding the mesh.
                var display_material = new DisplayMaterial() { Diffuse = DisplayColor };
                args.Pipeline.DrawMeshShaded(AssemblyMesh, display_material);

                foreach (var mEdge in MeshEdges)
                {
                    if (mEdge != null) args.Pipeline.DrawCurve(mEdge, System.Drawing.Color.Black);
                }
            }

            if (MemberCurves != null)
            {
                foreach (var mc in MemberCurves)
                {
                    if (mc != null) args.Pipeline.DrawCurve(mc, System.Drawing.Color.Red);
                }
            }

            if (MemberLabels != null)
            {
                foreach (var l in MemberLabels)
                {
                    if (l != null)
                    {
                        // Text is black when DisplayColor.IsLight() is true and white otherwise,
                        // so labels stay readable on the shaded mesh.
                        var textColor = DisplayColor.IsLight() ? System.Drawing.Color.Black : System.Drawing.Color.White;
                        args.Pipeline.DrawAnnotation(l, textColor);
                    }
                }
            }
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (AssemblyMesh != null)
            {
                foreach (var mEdge in MeshEdges)
                {
                    if (mEdge != null) args.Pipeline.DrawCurve(mEdge, System.Drawing.Color.Black);
                }
            }

            if (MemberCurves != null)
            {
                foreach (var mc in MemberCurves)
                {
                    if (mc != null) args.Pipeline.DrawCurve(mc, System.Drawing.Color.Red);
                }
            }
        }
    }
}
