/*
 * Grasshopper component that turns one point, given relative to an assembly plane, into an
 * assembly point generator; the condition input from the base class follows it.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.Drawings.Assemblies;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexGH.Drawing.Points.Assemblies
{
    public class AssemblyPlaneRelative_Component : AssemblyPointGeneratorComponentBase
    {
        /// <summary>
        /// The point is the only own input, so the base class places its condition input at index
        /// 1.
        /// </summary>
        protected override int BaseInputCount => 1;

        #region Basic Boilerplate

        public AssemblyPlaneRelative_Component()
          : base("[Assembly] Plane Relative", "PlRel", "Gets a point relative to the assembly plane",
              "RenraNex.Drawings", "Point")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override System.Guid ComponentGuid
            => new System.Guid("84990207-2827-4793-B582-81D9E6A42CA3");

        #endregion

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Point relative to the assembly plane", GH_ParamAccess.item);
        }

        /// <summary>
        /// The GetData result is ignored, so with nothing connected the default Point3d, the origin
        /// (0,0,0), is passed on instead of aborting the solve.
        /// </summary>
        protected override IPointGenerator<IAssembly> CreateBase(IGH_DataAccess DA)
        {
            Point3d point = new();
            DA.GetData(0, ref point);

            return new AssemblyPlaneRelativePointGenerator(point.ToStudioPoint3d());
        }
    }
}
