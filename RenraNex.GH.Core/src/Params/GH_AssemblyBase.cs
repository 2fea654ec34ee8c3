/*
 * Shared preview and bounding-box logic for goo that wraps an assembly. Four lazy caches are each
 * filled from the assembly's members on first read and then kept for the life of the wrapper: a
 * combined mesh, its hard edges as curves, the member curves and the member labels. The draw
 * methods read those caches, so a changed assembly needs a new wrapper, which is what the
 * subclasses' Transform returns.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Rhino.Core.Visualization;
using STUDIO.Core.Visualization;
using STUDIO.RhinoCommon.RhinoGeometryExtensions;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Core.Params
{
    public abstract class GH_AssemblyBase<T> : GH_RenraNexObjectGeometricGoo<T>, IGH_PreviewData where T : IAssembly
    {
        private Mesh _assemblyMesh;
        /// <summary>
        /// Appends the high-detail mesh of each member and skips members with no mesh. An assembly
        /// with no members yields an empty mesh, so the getter never returns null.
        /// </summary>
        private Mesh AssemblyMesh
        {
            get
            {
                if (_assemblyMesh == null)
                {
                    _assemblyMesh = new Mesh();
                    foreach (Member member in Value.GetMembers())
                    {
                        Mesh memberMesh = RhinoMemberVisualizer.GetMesh(member, MemberMeshDetailLevel.High);
                        if (memberMesh != null) _assemblyMesh.Append(memberMesh);
                    }
                }
                return _assemblyMesh;
            }
        }

        private List<Curve> _meshEdges;
        /// <summary>
        /// Reading AssemblyMesh here builds the mesh first if needed. Each hard edge line becomes a
        /// NURBS curve so that it can be drawn with DrawCurve.
        /// </summary>
        private List<Curve> MeshEdges
        {
            get
            {
                if (_meshEdges == null && AssemblyMesh != null)
                {
                    _meshEdges = AssemblyMesh.GetHardEdges().Select<Line, Curve>(e => e.ToNurbsCurve()).ToList();
                }
                return _meshEdges;
            }
        }

        private List<Curve> _memberCurves;
        /// <summary>
        /// Members that return no curves are skipped, so no nulls are added.
        /// </summary>
        private List<Curve> MemberCurves
        {
            get
            {
                if (_memberCurves == null)
                {
                    _memberCurves = new List<Curve>();
                    foreach (Member member in Value.GetMembers())
                    {
                        var curves = RhinoMemberVisualizer.GetCurves(member);
                        if (curves != null) _memberCurves.AddRange(curves);
                    }
                }
                return _memberCurves;
            }
        }
            
        private List<TextEntity> _memberLabels;
        /// <summary>
        /// Collects one text label per member and skips members for which the visualizer returns
        /// null.
        /// </summary>
        private List<TextEntity> MemberLabels
        {
            get
            {
                if (_memberLabels == null)
                {
                    _memberLabels = new List<TextEntity>();
                    foreach (Member member in Value.GetMembers())
                    {
                        var label = RhinoMemberVisualizer.GetLabel(member);
                        if (label != null) _memberLabels.Add(label);
                    }
                }
                return _memberLabels;
            }
        }

        public BoundingBox ClippingBox => Boundingbox;

        public GH_AssemblyBase() { }

        public GH_AssemblyBase(T assembly) { Value = assembly; }


        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            // Contrast colour for curves and labels: black when IsLight reports the assembly
            // colour as light, white otherwise.
            var color = Value.Color.IsLight() ? Color.Black : Color.White;

            if (AssemblyMesh != null)
            {
                // The shaded mesh takes the assembly colour, and the black hard edges are drawn on
                // top to outline it.
                var material = new DisplayMaterial { Diffuse = Value.Color };
                args.Pipeline.DrawMeshShaded(AssemblyMesh, material);

                foreach (var edge in MeshEdges)
                {
                    if (edge != null)
                        args.Pipeline.DrawCurve(edge, Color.Black);
                }
            }

            if (MemberCurves != null)
            {
                // Member curves are drawn at thickness 2 in the contrast colour.
                foreach (var curve in MemberCurves)
                {
                    if (curve != null)
                        args.Pipeline.DrawCurve(curve, color, 2);
                }
            }

            // Labels
            if (MemberLabels != null)
            {
                foreach (var label in MemberLabels)
                {
                    if (label != null)
                        args.Pipeline.DrawAnnotation(label, color);
                }
            }
        }

        /// <summary>
        /// The wire pass repeats the black edges and draws member curves in red at default
        /// thickness. Labels appear only in the mesh pass.
        /// </summary>
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (AssemblyMesh != null)
            {
                foreach (var edge in MeshEdges)
                {
                    if (edge != null)
                        args.Pipeline.DrawCurve(edge, Color.Black);
                }
            }

            if (MemberCurves != null)
            {
                foreach (var curve in MemberCurves)
                {
                    if (curve != null)
                        args.Pipeline.DrawCurve(curve, Color.Red);
                }
            }
        }

        /// <summary>
        /// Goes through the subclass Transform, which wraps a transformed Value.Duplicate() result
        /// in a new goo, then reads that goo's box.
        /// </summary>
        public override BoundingBox GetBoundingBox(Transform xform)
        {
            return Transform(xform).Boundingbox;
        }
    }

}
