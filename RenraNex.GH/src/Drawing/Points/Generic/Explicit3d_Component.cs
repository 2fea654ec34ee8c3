/*
 * Provides a component that wraps a single 3d world point in an Explicit3d point generator,
 * converting it from the RhinoCommon point type on the way.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Drawing.Points.Generic
{
    public class Explicit3d_Component : STUDIOLicensedComponent
    {
        public Explicit3d_Component() : base("[Generic] Explicit 3d", "Expl3d", "Projects a 3d world point to the view plane",
            "RenraNex.Drawings", "Point")
        {
        }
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
            // When the read fails, the method returns before building a generator, so output 0
            // stays empty for that solve.
            Point3d point = Point3d.Unset;
            if (!DA.GetData(0, ref point)) return;
            Explicit3d generator = new Explicit3d(point.ToStudioPoint3d());
            // The output uses the non-generic GH_PointGenerator, matching the PointGenerator_Param
            // registered as output, unlike the member and assembly bases, which use the generic
            // forms.
            DA.SetData(0, new GH_PointGenerator(generator));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("69096470-63cd-4899-8b5a-d5c7f36c865e");
    }
}
