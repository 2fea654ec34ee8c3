/*
 * Creates a region from a planar subdivision boundary, an optional recipe, optional member and
 * connection type filters and a name. It then runs the recipe and Compute on it before output. Any
 * missing recipe is replaced by the first recipe in the type library. The member and connection
 * type lists replace the region's id lists only when they are non-empty. Everything runs inside
 * one try block, so any exception becomes an error message and nothing is output.
 */
using Grasshopper;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using Plane = STUDIO.Core.Geometry.Plane;
using Region = RenraNex.Regions.Region;

namespace RenraNexGH.Regions
{
    public class CreateRegion_Component : STUDIOLicensedComponent
    {
        public CreateRegion_Component() : base("Create Region", "Region",
            "Create a region", "RenraNex",
            "04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Boundary", "B",
                "Boundary of region. (PSub, curve, or surface).", GH_ParamAccess.item);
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
            // This covers both building and computing the region, so a failure at any step is
            // reported only as an error message.
            try
            {
                GH_PlanarSubdivision planarSubdivision = null;
                GH_Recipe recipe = null;
                List<GH_MemberType> memberTypes = new List<GH_MemberType>();
                List<GH_ConnectionType> connectionTypes = new List<GH_ConnectionType>();
                string name = "R";

                // The boundary is the only input needed. Without it the method returns and nothing
                // is output.
                if (!DA.GetData(0, ref planarSubdivision))
                {
                    return;
                }

                DA.GetData(1, ref recipe);
                DA.GetDataList(2, memberTypes);
                DA.GetDataList(3, connectionTypes);
                DA.GetData(4, ref name);

                // With no recipe wired, the first recipe in TypeLibrary is used. If that
                // collection is empty, First throws and the catch reports the error.
                var recipeAsset = new Asset<Recipe>(recipe != null ? recipe.Value : TypeLibrary.Instance.Recipes.First());

                // The region's plane comes from the boundary's own Plane3d, converted to a STUDIO
                // plane.
                Region region = new Region(recipeAsset, planarSubdivision.Value,
                    planarSubdivision.Plane3d.ToSFPlane());

                region.Name = name;

                // An empty list leaves MemberTypeIds as the Region set it; only a non-empty input
                // replaces it.
                if (memberTypes.Count > 0)
                    region.MemberTypeIds = memberTypes.Select(t => t.Value.Id).ToList();

                // Connection types follow the same rule: only a non-empty list replaces the ids.
                if (connectionTypes.Count > 0)
                {
                    region.ConnectionTypeIds = connectionTypes.Select(t => t.Value.Id).ToList();
                }
                    
                // The recipe is executed and then Compute is called, in that order, before the
                // region is wrapped and output.
                region.ExecuteRecipe();
                region.Compute();

                GH_Region ghRegion = new GH_Region(region);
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
