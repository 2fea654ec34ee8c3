/*
 * Builds an Explicit3d ray generator from a 3D origin point and a direction vector, then outputs
 * it wrapped as a GH_RayGenerator. The origin is required. The direction is optional and defaults
 * to +Y, (0,1,0). It is converted to a STUDIO vector and then reduced with To2d before
 * construction, so the generator receives a 2D direction alongside the 3D origin.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.Generators.Generic;
using STUDIO.Core.Geometry.Rays.Generators.Points;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utility;
using System;

namespace RenraNexGH.Geometry.RayGenerators.Generic
{
    public class Explicit3d_Component : STUDIOLicensedComponent
    {
        public Explicit3d_Component() : base("[Generic] Explicit 3d", "Ex3d", "Generates a ray based on an explicit 3D point and 2D direction", "STUDIO", "Ray Generators") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Origin", "O", "Origin point of the ray", GH_ParamAccess.item);
            // Marking this input optional, with the (0,1,0) default, lets the component solve with
            // only an origin connected.
            pManager.AddVectorParameter("Direction", "D", "Direction of the ray", GH_ParamAccess.item, new Vector3d(0, 1, 0));
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param(), "Ray Generator", "G", "Ray Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d gOrigin = Point3d.Unset;
            // The local gets the same default as the input, and the return value of the direction
            // read is ignored, so a failed read still leaves a usable direction.
            Vector3d gDirection = new Vector3d(0, 1, 0);

            if (!DA.GetData(0, ref gOrigin)) { return; }
            DA.GetData(1, ref gDirection);

            // The reads can succeed yet yield the Unset sentinel values. Either one is reported as
            // an error and no generator is built.
            if (gOrigin == Point3d.Unset || gDirection == Vector3d.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Origin or Direction is unset.");
                return;
            }

            // Create the generator
            STUDIO.Core.Geometry.Rays.Generators.Generic.Explicit3d explicit3d = new STUDIO.Core.Geometry.Rays.Generators.Generic.Explicit3d(gOrigin.ToStudioPoint3d(), gDirection.ToStudioVector3d().To2d());

            DA.SetData(0, new GH_RayGenerator(explicit3d));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("8618D877-DF6D-46D9-9ADB-4B5EBA7E041F");
    }

}
