/*
 * Goo wrapper that lets any assembly flow through Grasshopper as geometry. Structures, regions and
 * frames cast into it by handing over their wrapped value. Every transform works on a duplicate,
 * so a new wrapper carries the moved copy and the wrapped instance is not touched.
 */
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.Structures;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Core.Params
{
    public class GH_Assembly : GH_AssemblyBase<IAssembly>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "Assembly";
        public override string TypeDescription => "RenraNex Assembly";

        public GH_Assembly() { }

        public GH_Assembly(IAssembly assembly) { Value = assembly; }
        

        public override IGH_Goo Duplicate() => new GH_Assembly(Value);
        /// <summary>
        /// Duplicate shares the same assembly instance, while this wraps the result of
        /// Value.Duplicate() instead.
        /// </summary>
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Assembly(Value.Duplicate());

        /// <summary>
        /// Checks the three wrapper types in order and returns false for anything else, including a
        /// bare assembly, without consulting the base class.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source == null) return false;

            if (source is GH_Structure gh_Structure)
            {
                Value = gh_Structure.Value;
                return true;
            }

            if (source is GH_Region gh_Region)
            {
                Value = gh_Region.Value;
                return true;
            }

            if (source is GH_Frame gh_Frame)
            {
                Value = gh_Frame.Value;
                return true;
            }

            return false;
        }

        public override bool CastTo<Q>(ref Q target)
        {
            return base.CastTo(ref target);
        }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            return Transform(xform).Boundingbox;
        }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            IAssembly assembly = Value.Duplicate();
            assembly.Transform(xform.ToStudioTransform());
            return new GH_Assembly(assembly);
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            return null;
        }
    }
}
