/*
 * Base class for assembly goo that also takes part in Grasshopper preview. On first access it
 * builds and caches, from Value.GetMembers(), one joined mesh, that mesh's hard edges, all member
 * curves and all member labels, and then draws them in the shaded and wire passes. Nothing here
 * clears the caches, so they keep describing whatever Value held when they were first read.
 * Transform in the subclasses returns a new wrapper, which builds its own caches.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenraNex.Assemblies;
using STUDIO.Core.Geometry;
using RenraNexRhinoCommon.Extensions;
using System.Collections.Generic;
using System.Drawing;
using STUDIO.Core.Visualization;
using Rhino.Display;
using STUDIO.RhinoCommon;
using STUDIO.RhinoCommon.RhinoGeometryExtensions;
using System.Linq;

namespace RenraNexGH
{
    public abstract class GH_AssemblyBase<T> : GH_RenraNexObjectGeometricGoo<T>, IGH_PreviewData where T : IAssembly
    {
        /// <summary>
        /// The lazy caches behind the private properties below; null means the cache has not been
        /// built yet.
        /// </summary>
        private Mesh _assemblyMesh;
        private List<Curve> _meshEdges;
        private List<Curve> _memberCurves;
        private List<TextEntity> _memberLabels;

        /// <summary>
        /// Appends each member's mesh into a single mesh and skips members that return null. An
        /// assembly whose members give no meshes still gets an empty, non-null mesh.
        /// </summary>
        private Mesh AssemblyMesh
        {
            get
            {
                if (_assemblyMesh is null)
                {
                    _assemblyMesh = new Mesh();

                    foreach (RenraNex.Members.Member member in Value.GetMembers())
                    {
                        Mesh mesh = member.GetMesh();
                        if (!(mesh is null))
                            _assemblyMesh.Append(mesh);
                    }
                }

                return _assemblyMesh;
            }
        }
        /// <summary>
        /// Reading this also builds AssemblyMesh. The mesh's hard-edge lines are converted to NURBS
        /// curves once and then reused.
        /// </summary>
        private List<Curve> MeshEdges
        {
            get
            {
                if (_meshEdges is null && !(AssemblyMesh is null))
                {
                    _meshEdges = AssemblyMesh.GetHardEdges().Select<Line, Curve>(e => e.ToNurbsCurve()).ToList();
                }

                return _meshEdges;
            }
        }
        /// <summary>
        /// Flattens every member's curves into one list, so the list no longer shows which member
        /// each curve came from. Members that return a null list add nothing.
        /// </summary>
        private List<Curve> MemberCurves
        {
            get
            {
                if (_memberCurves is null)
                {
                    _memberCurves = new List<Curve>();

                    foreach (RenraNex.Members.Member member in Value.GetMembers())
                    {
                        List<Curve> curves = member.GetMemberCurves();

                        if (!(curves is null))
                            _memberCurves.AddRange(curves);
                    }
                }

                return _memberCurves;
            }
        }
        /// <summary>
        /// Holds at most one label per member; members without a label are skipped.
        /// </summary>
        private List<TextEntity> MemberLabels
        {
            get
            {
                if (_memberLabels is null)
                {
                    _memberLabels = new List<TextEntity>();

                    foreach (RenraNex.Members.Member member in Value.GetMembers())
                    {
                        TextEntity label = member.GetMemberLabel();

                        if (!(label is null))
                            _memberLabels.Add(label);
                    }
                }

                return _memberLabels;
            }
        }

        /// <summary>
        /// The preview clipping box uses the goo's own bounding box, so viewport clipping includes
        /// the whole assembly.
        /// </summary>
        public BoundingBox ClippingBox => Boundingbox;

        public GH_AssemblyBase() : base() { }

        public GH_AssemblyBase(T assembly) : base() 
        {
            Value = assembly;
        }

        /// <summary>
        /// The shaded pass draws the mesh in the assembly colour with black hard edges, then the
        /// member curves at width 2, then the labels. Curves and labels use a contrast colour.
        /// </summary>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            Color edgeColor;

            T assembly = Value;

            // A light assembly colour gets black and a dark one gets white, so the curves and
            // labels stay readable against the shaded mesh.
            edgeColor = assembly.Color.IsLight() ? Color.Black : Color.White;


            if (!(AssemblyMesh is null))
            {
                DisplayMaterial memberMaterial = new DisplayMaterial() { Diffuse = Value.Color};

                args.Pipeline.DrawMeshShaded(AssemblyMesh, memberMaterial);

                foreach (Curve curve in MeshEdges)
                {
                    if (curve is null)
                        continue;

                    args.Pipeline.DrawCurve(curve, Color.Black);
                }
            }


            if (!(MemberCurves is null))
            {
                foreach (Curve curve in MemberCurves)
                {
                    if (curve is null)
                        continue;

                    args.Pipeline.DrawCurve(curve, edgeColor, 2);
                }
            }


            if (!(MemberLabels is null))
            {
                foreach (TextEntity label in MemberLabels)
                {
                    if (label is null)
                        continue;

                    args.Pipeline.DrawAnnotation(label, edgeColor);
                }
            }
        }
        
        /// <summary>
        /// The wire pass draws only the hard edges in black and the member curves in red at default
        /// width. Labels appear only in the shaded pass.
        /// </summary>
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (!(AssemblyMesh is null))
            {
                foreach (Curve curve in MeshEdges)
                {
                    if (curve is null)
                        continue;

                    args.Pipeline.DrawCurve(curve, Color.Black);
                }
            }

            if (!(MemberCurves is null))
            {
                foreach (Curve curve in MemberCurves)
                {
                    if (curve is null)
                        continue;

                    args.Pipeline.DrawCurve(curve, Color.Red);
                }
            }
        }

        /// <summary>
        /// The box of a transformed copy, built by the subclass's Transform.
        /// </summary>
        public override BoundingBox GetBoundingBox(Transform xform)
        {
            return Transform(xform).Boundingbox;
        }
    }
}
