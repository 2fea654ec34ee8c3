/*
 * Provides a component that turns one point, given relative to an assembly plane, into an assembly
 * point generator, with the optional condition input inherited from
 * AssemblyPointGeneratorComponentBase.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Assemblies;
using RenraNex.Drawings.Assemblies;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Drawing.Points.Assemblies
{
    public class AssemblyPlaneRelative_Component : AssemblyPointGeneratorComponentBase
    {
        /// <summary>
        /// One own input, so the inherited condition input sits at index 1.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("84990207-2827-4793-B582-81D9E6A42CA3");
        public AssemblyPlaneRelative_Component() : base("[Assembly] Plane Relative", "PlRel", "Gets a point relative to the assembly plane",
            "RenraNex.Drawings", "Point")
        {
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Point relative to the assembly plane", GH_ParamAccess.item);
        }

        protected override IPointGenerator<IAssembly> CreateBase(IGH_DataAccess DA)
        {
            // If GetData reads nothing, the point stays at the origin held by a default Point3d,
            // and the generator is still built from it.
            Point3d point = new Point3d();
            DA.GetData(0, ref point);
            return new AssemblyPlaneRelativePointGenerator(point.ToStudioPoint3d());
        }
    }
}
