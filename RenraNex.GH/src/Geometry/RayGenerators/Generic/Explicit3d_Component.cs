/*
 * Wraps a user point and vector into an Explicit3d ray generator. Origin is required and Direction
 * is optional with a +Y default. After both are read, unset values are rejected with an error. The
 * origin is handed on as a 3d point, while the direction is first converted to a 2d vector.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry.Rays.Generators.Generic;
using STUDIO.Core.Geometry.Rays.Generators.PSubs;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using System;

namespace RenraNex.GH.Geometry.RayGenerators.Generic
{
    public class Explicit3d_Component : STUDIOLicensedComponent
    {
        public Explicit3d_Component() : base("[Generic] Explicit 3d", "Ex3d", "Generates a ray based on an explicit 3D point and 2D direction", "STUDIO", "Ray Generators") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Origin", "O", "Origin point of the ray", GH_ParamAccess.item);
            // Marking index 1 optional lets the component solve with only an origin wired, using
            // the +Y default.
            pManager.AddVectorParameter("Direction", "D", "Direction of the ray", GH_ParamAccess.item, new Vector3d(0, 1, 0));
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param(), "Ray Generator", "G", "Ray Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The local default matches the registered one, so dir is still +Y if the optional
            // read yields nothing; that is why the result of GetData(1) is not checked.
            Vector3d dir = new Vector3d(0, 1, 0);
            Point3d origin = Point3d.Unset;
            if (!DA.GetData(0, ref origin)) return;
            DA.GetData(1, ref dir);

            // A wired input can still carry Point3d.Unset or Vector3d.Unset, and either one stops
            // the solve with an error and no output.
            if (origin == Point3d.Unset || dir == Vector3d.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Origin or Direction is unset.");
                return;
            }

            Explicit3d explicit3d = new Explicit3d(origin.ToStudioPoint3d(), dir.ToStudioVector3d().To2d());
            DA.SetData(0, new GH_RayGenerator(explicit3d));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("8618D877-DF6D-46D9-9ADB-4B5EBA7E041F");
    }
}
