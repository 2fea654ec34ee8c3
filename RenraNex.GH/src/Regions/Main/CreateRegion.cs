/*
 * Builds and generates a region from a planar subdivision boundary, an optional recipe, optional
 * allowed member and connection types, and a name. Inputs are read into wrappers, and the recipe
 * falls back to the first one in the shared type library. The region is then created on the
 * boundary's plane, given the name and any type id filters, and generated before it is output. Any
 * exception raised along this path becomes an error message on the component instead of output.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using RenraNex.Regions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Regions.Main
{
    public class CreateRegion : STUDIOLicensedComponent
    {
        public CreateRegion() : base("Create Region", "Region", "Create a region","RenraNex","04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "Boundary", "B", "Boundary of region. (PSub, curve, or surface).", GH_ParamAccess.item);
            pManager.AddParameter(new Recipe_Param(), "Recipe", "R", "Region Recipe", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "Member Types", "MT", "Allowed member types for this region", GH_ParamAccess.list);
            pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Allowed connection types for this region.", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, "R");

            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Region_Param(), "Region", "R", "Region", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                GH_PSub ghPSub = new GH_PSub();
                GH_Recipe ghRecipe = new GH_Recipe();
                List<GH_MemberType> ghMemberTypes = new List<GH_MemberType>();
                List<GH_ConnectionType> ghConnectionTypes = new List<GH_ConnectionType>();
                string name = "R";

                // Only the boundary is required, and a missing boundary ends the solve with no
                // output. The other inputs keep their initial values when unconnected.
                if (!DA.GetData(0, ref ghPSub)) return;
                DA.GetData(1, ref ghRecipe);
                DA.GetDataList(2, ghMemberTypes);
                DA.GetDataList(3, ghConnectionTypes);
                DA.GetData(4, ref name);

                var subdivision = ghPSub.Value;

                // When the recipe wrapper holds no value, the first recipe in
                // TypeLibrary.Instance.Recipes is used. First throws on an empty collection, which
                // the catch below reports as an error. The chosen recipe is wrapped as a local
                // asset.
                Asset<Recipe> r  = new Asset<Recipe>(ghRecipe?.Value ?? TypeLibrary.Instance.Recipes.First(),AssetSource.Local);

                var region = new RenraNex.Regions.Region(r, subdivision, ghPSub.Plane3d.ToStudioPlane());
                region.Name = name;

                // An empty type list leaves the ids set by the Region constructor untouched. A
                // non-empty list replaces them with the Id of each supplied type, in input order.
                // Both are assigned before Generate runs.
                if(ghMemberTypes.Count>0) region.MemberTypeIds = ghMemberTypes.Select(t  => t.Value.Id).ToList();
                if(ghConnectionTypes.Count>0) region.ConnectionTypeIds = ghConnectionTypes.Select(t => t.Value.Id).ToList();

                region.Generate();
                var ghRegion = new GH_Region(region);
                DA.SetData(0, ghRegion);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
            }
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("849A337B-FEA3-434D-A5B3-3D9359684CA8");
    }
}
