/*
 * Builds a generic ray generator from an explicit origin point and a direction vector.
 * SolveInstance converts both Rhino values to the library's own types, reducing the direction with
 * To2d. It outputs the resulting Explicit3d wrapped in a GH_RayGenerator.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry.Rays.Generators.Generic;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using Grasshopper.Kernel.Parameters;
using GH_IO.Serialization;
using Param_Vector = Grasshopper.Kernel.Parameters.Param_Vector;

namespace RenraNexGH.Geometry.RayGenerators
{
    public class Explicit3d_Component : STUDIOLicensedComponent
    {
        public Explicit3d_Component()
            : base("[Generic] Explicit 3d", "Ex3d", "Generates a ray based on an explicit 3D point and 2D direction",
                "STUDIO",
                "Ray Generators")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(
                "Origin",
                "O",
                "Origin point of the ray",
                GH_ParamAccess.item);
            // This default (0, 1, 0) matches the local initial value in SolveInstance, so an
            // unconnected direction input yields the same vector either way.
            pManager.AddVectorParameter(
                "Direction",
                "D",
                "Direction of the ray",
                GH_ParamAccess.item,
                new Vector3d(0, 1, 0));
            
            pManager[1].Optional = true;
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
            var origin = Point3d.Unset;
            // The direction keeps (0, 1, 0) when the optional input supplies nothing, because the
            // GetData result for index 1 is ignored.
            var direction = new Vector3d(0, 1, 0);
            
            if (!DA.GetData(0, ref origin)) return;
            DA.GetData(1, ref direction);
            
            // A connected input can still carry an unset point or vector. Such values are rejected
            // with an error, and nothing is output.
            if (origin == Point3d.Unset || direction == Vector3d.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Origin or Direction is unset.");
                return;
            }
            
            // The origin stays three-dimensional, while the direction passes through To2d before
            // reaching Explicit3d.
            var generator = new Explicit3d(origin.ToStudioPoint3d(), direction.ToStudioVector3d().To2d());
            
            DA.SetData(0, new GH_RayGenerator(generator));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("8618D877-DF6D-46D9-9ADB-4B5EBA7E041F");
    }
}
