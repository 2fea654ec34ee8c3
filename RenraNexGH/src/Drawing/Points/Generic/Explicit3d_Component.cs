/*
 * Component that wraps a single 3d world point in an Explicit3d point generator and outputs it as
 * a plain point generator. The component description says this generator projects the point to the
 * view plane.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;

namespace RenraNexGH.Drawing.Points.Generic
{
    public class Explicit3d_Component : STUDIOLicensedComponent
    {
        public Explicit3d_Component()
          : base("[Generic] Explicit 3d", "Expl3d", "Projects a 3d world point to the view plane",
              "RenraNex.Drawings", "Point")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Points in 3d world space", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param(), "Point Generator", "PG", "Point Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Starting from Point3d.Unset and returning when GetData fails means no output is set
            // when the input is empty. This avoids building a generator from an unset point.
            Point3d point = Point3d.Unset;
            if (!DA.GetData(0, ref point)) return;

            Explicit3d generator = new(point.ToStudioPoint3d());
            DA.SetData(0, new GH_PointGenerator(generator));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("69096470-63cd-4899-8b5a-d5c7f36c865e");
    }
}
