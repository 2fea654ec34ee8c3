/*
 * Builds a Relative2d ray generator from a direction vector and four numbers. Two are relative
 * justifications, described as 0 to 1, and two are absolute offsets. Each pair applies along the
 * ray direction and in the normal, sideways, direction. The direction becomes a 2D STUDIO vector.
 * The four numbers pass through unchanged, so justifications outside 0 to 1 are not clamped here.
 * Every input must read successfully before the generator is built; otherwise the solve returns
 * with no output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.Generators.Geometry2d;
using STUDIO.Core.Geometry.Rays.Generators.Points;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utility;
using System;

namespace RenraNexGH.Geometry.RayGenerators.Geometry2d
{
    public class Relative2d_Component : STUDIOLicensedComponent
    {
        public Relative2d_Component() : base("[Geometry2d] Relative 2d", "Relative", "Generates a ray at a location based on the bounding rectangle oriented to the ray direction.", "STUDIO", "Ray Generators") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The direction has no default and is not optional, so the component produces nothing
            // until a vector is connected.
            pManager.AddVectorParameter("Ray Direction", "D", "Ray direction", GH_ParamAccess.item);
            // The defaults of 0.5 justification and 0 offset on both axes give, as the
            // descriptions put it, an origin centred both along and across the oriented bounding
            // rectangle.
            pManager.AddNumberParameter("Along Justification", "AJ", "Relative location (0 to 1) of ray origin in the ray direction", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Along Offset", "AO", "Absolute offset of the ray origin in the ray direction", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Normal Justification", "NJ", "Relative location (0 to 1) of ray origin in the normal/sideways direction", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Normal Offset", "NO", "Absolute offset of the ray origin in the normal/sideways direction", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param(), "Ray Generator", "G", "Ray Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The other locals start at the same defaults as the registered inputs. The direction
            // starts as Unset, but it is always overwritten on a successful read.
            Vector3d gDirection = Vector3d.Unset;
            double alongJustification = 0.5;
            double alongOffset = 0.0;
            double normalJustification = 0.5;
            double normalOffset = 0.0;

            // Each read is checked in input order, so the first failing input stops the solve and
            // the later inputs are never read.
            if (!DA.GetData(0, ref gDirection)) { return; }
            if (!DA.GetData(1, ref alongJustification)) { return; }
            if (!DA.GetData(2, ref alongOffset)) { return; }
            if (!DA.GetData(3, ref normalJustification)) { return; }
            if (!DA.GetData(4, ref normalOffset)) { return; }

            // Relative2d ray generator
            STUDIO.Core.Geometry.Rays.Generators.Geometry2d.Relative2d relative2d = new STUDIO.Core.Geometry.Rays.Generators.Geometry2d.Relative2d(gDirection.ToStudioVector3d().To2d(), alongJustification, alongOffset, normalJustification, normalOffset);

            DA.SetData(0, new GH_RayGenerator(relative2d));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("5B9B0E6E-A1AC-41F7-98AF-59E91380AF22");
    }
}
