/*
 * Wraps an IAssembly as Grasshopper geometric goo so assemblies can travel through component wires
 * and be previewed, with caching and drawing inherited from GH_AssemblyBase. CastFrom takes the
 * Value of a structure, region or frame wrapper directly, so the result shares that object.
 * Transform and GetBoundingBox both work on a duplicate moved by the converted transform, which
 * leaves the wrapped assembly in place.
 */
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenraNex.Assemblies;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using System;

namespace RenraNexGH
{
    public class GH_Assembly : GH_AssemblyBase<IAssembly>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Assembly";

        public override string TypeDescription => "RenraNex Assembly";

        public GH_Assembly() : base() { }

        public GH_Assembly(IAssembly assembly) : base()
        {
            Value = assembly;
        }

        /// <summary>
        /// Wraps the same assembly instance again; only DuplicateGeometry and Transform copy the
        /// assembly itself.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new GH_Assembly(Value);
        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_Assembly(Value.Duplicate());
        }


        #region Casting

        /// <summary>
        /// Each accepted wrapper hands over its Value reference unchanged. A source of any other
        /// type returns false and leaves Value as it was.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source is null) { return false; }

            if(source is GH_Structure)
            {
                GH_Structure goo = source as GH_Structure;

                Value = goo.Value;

                return true;
            }

            if (source is GH_Region)
            {
                GH_Region goo = source as GH_Region;

                Value = goo.Value;

                return true;
            }

            if (source is GH_Frame)
            {
                GH_Frame goo = source as GH_Frame;

                Value = goo.Value;

                return true;
            }

            return false;
        }

        public override bool CastTo<Q>(ref Q target)
        {
            return base.CastTo(ref target);
        }

        #endregion

        /// <summary>
        /// A transformed copy is built only so its box can be read; the wrapped assembly is not
        /// moved.
        /// </summary>
        public override BoundingBox GetBoundingBox(Transform xform)
        {
            return Transform(xform).Boundingbox;
        }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            IAssembly duplicate = Value.Duplicate();

            // The Rhino transform is converted to the core geometry library's transform type
            // before it is applied to the copy.
            duplicate.Transform(xform.ToSFTransform());

            return new GH_Assembly(duplicate);
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            throw new NotImplementedException();
        }
    }
}
