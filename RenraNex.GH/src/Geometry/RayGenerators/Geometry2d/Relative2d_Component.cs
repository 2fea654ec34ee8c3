/*
 * Gathers a direction and four placement values from the inputs and forwards them to a Relative2d
 * ray generator, converting the direction to 2d first. The justification inputs default to 0.5 and
 * the offsets to 0.0. The constructor takes them in input order 1 to 4: along justification, along
 * offset, normal justification, normal offset. Reordering either the inputs or the arguments
 * silently swaps axes.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry.Rays.Generators.Geometry2d;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using System;

namespace RenraNex.GH.Geometry.RayGenerators.Geometry2d
{
    public class Relative2d_Component : STUDIOLicensedComponent
    {
        public Relative2d_Component() : base("[Geometry2d] Relative 2d", "Relative", "Generates a ray at a location based on the bounding rectangle oriented to the ray direction.", "STUDIO", "Ray Generators") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Direction has no default, so the solve stops until a vector is supplied.
            pManager.AddVectorParameter("Ray Direction", "D", "Ray direction", GH_ParamAccess.item);
            // The 0 to 1 range appears only in the description; nothing in this component clamps
            // or rejects values outside it.
            pManager.AddNumberParameter("Along Justification", "AJ", "Relative location (0 to 1) of ray origin in the ray direction", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Along Offset", "AO", "Absolute offset of the ray origin in the ray direction", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Normal Justification", "NJ", "Relative location (0 to 1) of ray origin in the normal/sideways direction", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Normal Offset", "NO", "Absolute offset of the ray origin in the normal/sideways direction", GH_ParamAccess.item, 0.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param(), "Ray Generator", "G", "Ray Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Vector3d dir = Vector3d.Unset;
            double alongJustify = 0.5;
            double alongOffset = 0.0;
            double normalJustify = 0.5;
            double normalOffset = 0.0;

            // The registered defaults normally let inputs 1 to 4 read successfully, and any failed
            // read ends the solve with no output.
            if (!DA.GetData(0, ref dir)) return;
            if (!DA.GetData(1, ref alongJustify)) return;
            if (!DA.GetData(2, ref alongOffset)) return;
            if (!DA.GetData(3, ref normalJustify)) return;
            if (!DA.GetData(4, ref normalOffset)) return;

            // With every default in place, this becomes Relative2d(dir2d, 0.5, 0.0, 0.5, 0.0).
            Relative2d rel2d = new Relative2d(dir.ToStudioVector3d().To2d(), alongJustify, alongOffset, normalJustify, normalOffset);
            DA.SetData(0, new GH_RayGenerator(rel2d));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("5B9B0E6E-A1AC-41F7-98AF-59E91380AF22");
    }
}
