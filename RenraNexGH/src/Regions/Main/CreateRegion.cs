/*
 * Builds a region from a boundary, an optional recipe, optional member and connection type
 * filters, and a name, then runs its generation and outputs the result. Only the boundary is
 * required. A missing recipe falls back to the first recipe in the type library, and empty type
 * lists leave the region's type id lists as the constructor set them. Any exception from reading,
 * construction or generation becomes an error message on the component instead of propagating.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Regions.Main
{
    public class CreateRegion : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.primary;


        public CreateRegion()
          : base("Create Region", "Region", "Create a region", 
                "RenraNex", "04_Regions")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "Boundary", "B", "Boundary of region. (PSub, curve, or surface).", GH_ParamAccess.item);
            pManager.AddParameter(new Recipe_Param(), "Recipe", "R", "Region Recipe", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "Member Types", "MT", "Allowed member types for this region", GH_ParamAccess.list);
            pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Allowed connection types for this region.", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, "R");

            // Inputs 1 to 4 are optional, so a boundary alone is enough to solve; their fallbacks
            // are applied in SolveInstance.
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
                var boundary = new GH_PSub();
                var recipe = new GH_Recipe();
                var membertypes = new System.Collections.Generic.List<GH_MemberType>();
                var conTypes = new System.Collections.Generic.List<GH_ConnectionType>();
                string name = "R";

                // Without a boundary nothing is produced; the optional inputs are read only after
                // this check.
                if (!DA.GetData(0, ref boundary)) return;
                DA.GetData(1, ref recipe);
                DA.GetDataList(2, membertypes);
                DA.GetDataList(3, conTypes);
                DA.GetData(4, ref name);

                // When recipe is null or its Value is null, the first library recipe is used;
                // First() throws on an empty library, and the catch below reports that. The
                // boundary's Rhino plane is converted to the plane type the region constructor
                // takes.
                var r = new RenraNex.Regions.Region(new Asset<Recipe>(recipe?.Value ?? TypeLibrary.Instance.Recipes.First(), AssetSource.Library), boundary.Value, boundary.Plane3d.ToStudioPlane())
                {
                    Name = name
                };

                // Ids are assigned only for non-empty lists, so an unconnected input keeps the
                // constructor's defaults rather than clearing them.
                if (membertypes.Count > 0) r.MemberTypeIds = membertypes.Select(t => t.Value.Id).ToList();
                if (conTypes.Count > 0) r.ConnectionTypeIds = conTypes.Select(t => t.Value.Id).ToList();
                // Called after the name and type id lists are set, so generation sees them.
                r.Generate();
                var result = new GH_Region(r);
                DA.SetData(0, result);
            }
            catch (System.Exception e)
            {
                // Only the exception message is shown, and no output is set for this solve.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
            }
        }


        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("849A337B-FEA3-434D-A5B3-3D9359684CA8");
    }
}
