/*
 * Produces a converter that maps a structural framing element to a normal vector, using an
 * optional family profile normal as its reference. Vectors cross between Rhino and STUDIO types in
 * both directions: the input is converted to STUDIO for GeometricNormalConverter, and the result
 * is converted back to Rhino for output. Conditions remain enabled from the generic base.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using RenraNex.Revit.Interop.FromRevit;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components.Keyed;
using STUDIO.RhinoCommon.Extensions;
using System;

namespace RenraNex.Revit.GH.Components.FromRevit
{
    public class GeometricNormalConverter_Component : ConverterComponent<Vector3d>
    {
        public override Guid ComponentGuid => new("f0082041-6dcd-4a51-8908-3e3f8369851d");

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public GeometricNormalConverter_Component() : base("Geometric Normal", "GeoNrm", "Convert a structural framing element to a normal vector", "RenraNex.Revit", "Converters")
        {
        }

        protected override void RegisterConverterInputParams(ParamRegistry registry)
        {
            registry.AddVector("Family Normal", "F", "Vector representing family profile normal").Optional();
        }

        protected override IConverter<Vector3d> CreateTypedConverter(ParamAccess access, Autodesk.Revit.DB.Document doc)
        {
            // If Family Normal is not supplied, the Rhino Y axis (0,1,0) is used before conversion
            // to the STUDIO vector type.
            var n = access.Vector("Family Normal").Or(global::Rhino.Geometry.Vector3d.YAxis).ToStudioVector3d();

            return new GeometricNormalConverter(n);
        }

        protected override IGH_Goo CreateTypedResultGoo(Vector3d result)
        {
            // Converts the STUDIO result back to a Rhino vector so Grasshopper can carry it as
            // GH_Vector.
            return new GH_Vector(result.ToRhinoVector3d());
        }
    }
}
