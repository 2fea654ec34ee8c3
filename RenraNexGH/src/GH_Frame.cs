/*
 * Assembly goo for Frame, with the preview and caching behaviour of GH_AssemblyBase. CastFrom
 * accepts a GH_Assembly only when the assembly it holds is a Frame. Transform duplicates the
 * frame, applies the converted transform and wraps the copy. Duplicate and DuplicateGeometry wrap
 * the same instance.
 */
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenraNex.Assemblies;
using STUDIO.RhinoCommon.Extensions;
using System;

namespace RenraNexGH
{
    public class GH_Frame : GH_AssemblyBase<Frame>
    {
        public GH_Frame() : base() { }

        public GH_Frame(Frame frame) : base(frame) { }

        public override bool IsValid => Value != null;

        public override string TypeName => "Frame";

        public override string TypeDescription => "RenraNex Frame";

        public override IGH_Goo Duplicate()
        {
            return new GH_Frame(Value);
        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_Frame(Value);
        }

        /// <summary>
        /// Any source that is not a GH_Assembly holding a Frame, including structure or region
        /// wrappers, returns false and leaves Value unchanged.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source is null) { return false; }

            if (source is GH_Assembly)
            {
                GH_Assembly goo = source as GH_Assembly;

                if (goo.Value is Frame frame)
                {
                    Value = frame;

                    return true;
                }
            }

            return false;
        }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            Frame duplicate = Value.Duplicate() as Frame;

            duplicate.Transform(xform.ToSFTransform());

            return new GH_Frame(duplicate);
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            throw new System.NotImplementedException();
        }
    }
}
