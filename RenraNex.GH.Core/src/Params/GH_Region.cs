/*
 * Wraps a Region as assembly geometry for Grasshopper. It accepts regions that arrive inside
 * assembly or structure wrappers and exposes the region's Id as a Guid. Copies, conversions and
 * transforms each start from Region.Duplicate rather than from the region they were given.
 */
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.Regions;
using RenraNex.Structures;
using STUDIO.RhinoCommon.Extensions;
using System;

namespace RenraNex.GH.Core.Params
{
    public class GH_Region : GH_AssemblyBase<Region>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "Region";
        public override string TypeDescription => "RenraNex Region";

        public GH_Region() : base()
        {
        }

        public GH_Region(Region region) : base(region)
        {
        }

        public override IGH_Goo Duplicate() => new GH_Region(Value.Duplicate());
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Region(Value.Duplicate());

        public override bool CastFrom(object source)
        {
            if (source == null)
            {
                return false;
            }
            
            switch (source)
            {
                case GH_Assembly assemblyGoo:
                    // Only an assembly or structure wrapper whose value is actually a Region
                    // converts, and the region is duplicated, so later edits to this Value do not
                    // reach the source wrapper's object.
                    if (assemblyGoo.Value is Region assemblyRegion)
                    {
                        Value = assemblyRegion.Duplicate();
                        return true;
                    }
                    break;

                case GH_Structure structureGoo:
                    if (structureGoo.Value is Region structureRegion)
                    {
                        Value = structureRegion.Duplicate();
                        return true;
                    }
                    break;
            }

            // Every other source, and wrappers holding a non-region, are refused without the base
            // conversion.
            return false;
        }

        public override bool CastTo<Q>(ref Q target)
        {
            var t = typeof(Q);

            Type g = typeof(GH_Guid);

            // A GH_Guid target receives the region's Id; every other target is left to the base
            // conversion.
            if (t == g)
            {
                target = (Q)(object)new GH_Guid(this.Value.Id);
                return true;
            }

            return base.CastTo(ref target);
        }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            var newRegion = Value.Duplicate();
            newRegion.Transform(xform.ToStudioTransform());
            return new GH_Region(newRegion);
        }

    }
}
