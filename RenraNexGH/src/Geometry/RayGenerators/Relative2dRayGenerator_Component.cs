/*
 * Builds a Relative2d ray generator from a ray direction and two justification/offset pairs: one
 * measured along the direction and one across it. SolveInstance reads all five inputs in order and
 * stops without output if any read fails. It then converts the direction through To2d and outputs
 * the generator wrapped in a GH_RayGenerator. Inputs 0 to 4 are read by position, so reordering
 * the registrations changes which value lands in which constructor argument.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry.Rays.Generators.Geometry2d;
using STUDIO.GH.Components;
using System;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using GH_IO.Serialization;
using Param_Vector = Grasshopper.Kernel.Parameters.Param_Vector;

namespace RenraNexGH.Geometry.RayGenerators
{
    public class Relative2dRayGenerator_Component : STUDIOLicensedComponent
    {
        public Relative2dRayGenerator_Component() : base(
            "[Geometry2d] Relative 2d", "Relative",
            "Generates a ray at a location based on the bounding rectangle oriented to the ray direction.", "STUDIO",
            "Ray Generators")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Unlike the four numbers, the direction has no default, so it must be connected
            // before the component produces anything.
            pManager.AddVectorParameter(
                "Ray Direction",
                "D",
                "Ray direction",
                GH_ParamAccess.item);

            // Justifications are relative (0 to 1) and offsets are absolute. For example, the
            // defaults 0.5 and 0.0 place the origin midway in that direction with no shift.
            pManager.AddNumberParameter(
                "Along Justification",
                "AJ",
                "Relative location (0 to 1) of ray origin in the ray direction",
                GH_ParamAccess.item,
                0.5);
            
            pManager.AddNumberParameter(
                "Along Offset",
                "AO",
                "Absolute offset of the ray origin in the ray direction",
                GH_ParamAccess.item,
                0.0);

            pManager.AddNumberParameter(
                "Normal Justification",
                "NJ",
                "Relative location (0 to 1) of ray origin in the normal/sideways direction",
                GH_ParamAccess.item,
                0.5);

            pManager.AddNumberParameter(
                "Normal Offset",
                "NO",
                "Absolute offset of the ray origin in the normal/sideways direction",
                GH_ParamAccess.item,
                0.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(
                new RayGenerator_Param(),
                "Ray Generator",
                "G",
                "Ray Generator",
                GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Vector3d.Unset only holds the place until the first read. If that read fails, the
            // method returns.
            var direction = Vector3d.Unset;
            var alongJustification = 0.5;
            var alongOffset = 0.0;
            var normalJustification = 0.5;
            var normalOffset = 0.0;
            
            if (!DA.GetData(0, ref direction)) return;
            if (!DA.GetData(1, ref alongJustification)) return;
            if (!DA.GetData(2, ref alongOffset)) return;
            if (!DA.GetData(3, ref normalJustification)) return;
            if (!DA.GetData(4, ref normalOffset)) return;
            
            // The argument order pairs each justification with its offset, along first and then
            // normal, matching input indices 1 to 4.
            var r2dGenerator = new Relative2d(
                direction.ToStudioVector3d().To2d(),
                alongJustification,
                alongOffset,
                normalJustification,
                normalOffset
                );
            
            DA.SetData(0, new GH_RayGenerator(r2dGenerator));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("5B9B0E6E-A1AC-41F7-98AF-59E91380AF22");
    }
}
