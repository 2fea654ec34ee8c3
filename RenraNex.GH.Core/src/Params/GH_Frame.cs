/*
 * Frame goo built on the shared assembly preview, so its mesh, edges, curves and labels come from
 * the frame's members. It accepts only general assembly goo that holds a frame. Its Transform
 * returns a new wrapper around a moved duplicate, and that wrapper starts with empty preview
 * caches.
 */
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Rhino.Core.Visualization;
using STUDIO.RhinoCommon;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Core.Params
{
    public class GH_Frame : GH_AssemblyBase<Frame>
    {
        public GH_Frame() { }

        public GH_Frame(Frame frame) : base(frame) { }

        public override bool IsValid => Value != null;

        public override string TypeName => "Frame";

        public override string TypeDescription => "RenraNex Frame";

        public override IGH_Goo Duplicate()
        {
            return new GH_Frame(Value);
        }

        /// <summary>
        /// Unlike the general assembly wrapper, this wraps the same frame instance rather than the
        /// result of Duplicate.
        /// </summary>
        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_Frame(Value);
        }

        public override bool CastFrom(object source)
        {
            if (source == null) return false;

            if(source is GH_Assembly gh_assembly && gh_assembly.Value is Frame frame)
            {
                Value = frame;
                return true;
            }    

            return false;
        }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            var assembly = Value.Duplicate();
            assembly.Transform(xform.ToStudioTransform());
            return new GH_Frame(assembly);
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            return null;
        }
    }
}
