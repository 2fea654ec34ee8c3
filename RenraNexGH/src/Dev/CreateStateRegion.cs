/*
 * Builds a state region from a planar-subdivision boundary and a recipe inside a Grasshopper
 * component, runs the recipe, and emits one output row per computed state plus a leading seed row.
 * SolveInstance reads the required boundary and the optional recipe, type filters and name, builds
 * the region, then calls ExecuteRecipe and Compute before reading its States dictionary. The four
 * output lists stay index-aligned: entry 0 holds the input boundary with a null structure and
 * strategy, and entry k+1 holds state k. Each state's condition selects members whose ids were
 * absent from the previous state's structure. Any exception becomes an error message on the
 * component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.GH.Components;
using RenraNex.Dev;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;
using STUDIO.Core.Conditions;
using STUDIO.Core.Utility;
using System.Drawing;
using RenraNex.GH.Core.Resources;

using STUDIO.RhinoCommon.Extensions;

using Grasshopper.Kernel;
using STUDIO.Core.Conditions.Identifiables;
using STUDIO.Core.Conditions.IAttributables;

namespace RenraNexGH.Dev
{
    public class CreateStateRegion : STUDIOLicensedComponent
    {
        public CreateStateRegion() : base("Create State Region", "Region", "Create a state region", "RenraNex", "Dev") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Boundary is the only required input; if it has no value, SolveInstance returns at
            // once and sets no outputs.
            pManager.AddParameter(new PlanarSubdivision_Param(), "Boundary", "B", "Boundary of region. (PSub, curve, or surface).", GH_ParamAccess.item);
            pManager.AddParameter(new Recipe_Param(), "Recipe", "R", "Region Recipe", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "Member Types", "MT", "Allowed member types for this region", GH_ParamAccess.list);
            pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Allowed connection types for this region.", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, "R");

            // Inputs 1 to 4 may be left unconnected; SolveInstance then uses the first library
            // recipe, the region's own type lists and the name "R".
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Outputs 0 to 3 are filled as parallel lists of equal length: one seed entry plus one
            // entry per state.
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Structures", GH_ParamAccess.list);
            pManager.AddParameter(new PlanarSubdivision_Param(), "Extents", "E", "Extents", GH_ParamAccess.list);
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Strategy", GH_ParamAccess.list);
            pManager.AddParameter(new Condition_Param(), "New Members", "N", "New Members Condition", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                // data containers
                GH_PlanarSubdivision ghBoundary = null;
                GH_Recipe ghRecipe = null;
                List<GH_MemberType> ghMemberTypes = new List<GH_MemberType>();
                List<GH_ConnectionType> ghConnectionTypes = new List<GH_ConnectionType>();
                string ghName = "R";

                // data inputs
                if (!DA.GetData(0, ref ghBoundary)) return;
                DA.GetData(1, ref ghRecipe);
                DA.GetDataList(2, ghMemberTypes);
                DA.GetDataList(3, ghConnectionTypes);
                DA.GetData(4, ref ghName);

                PSub boundary = ghBoundary.Value;
                // Without a recipe input, the first recipe in the library is used; an empty
                // library makes First throw, and the catch turns that into an error message.
                Recipe recipe = ghRecipe != null ? ghRecipe.Value : TypeLibrary.Instance.Recipes.First();

                var stateRegion = new StateSaveRegion(new Asset<Recipe>(recipe, AssetSource.RenraNexPackage), boundary, ghBoundary.Plane3d.ToStudioPlane()) { Name = ghName };

                // The type filters replace the region's lists only when at least one type was
                // supplied, so an empty input leaves them as the region set them.
                if (ghMemberTypes.Count > 0)
                {
                    stateRegion.MemberTypeIds = ghMemberTypes.Select(t => t.Value.Id).ToList();
                }
                if (ghConnectionTypes.Count > 0)
                {
                    stateRegion.ConnectionTypeIds = ghConnectionTypes.Select(t => t.Value.Id).ToList();
                }

                // States is read only after the recipe has run and the region has been computed.
                stateRegion.ExecuteRecipe();
                stateRegion.Compute();

                // Seed row: null structure and strategy, a duplicate of the input boundary and a
                // condition that matches nothing, so row k+1 lines up with state k.
                List<GH_Structure> ghStructures = [null];
                List<GH_PlanarSubdivision> ghBoundaries = [(GH_PlanarSubdivision)ghBoundary.Duplicate()];
                List<GH_RegionStrategy> ghStrategies = [null];
                List<GH_Condition> ghConditions = [new GH_Condition(new FalseCondition<object>())];

                for (int i = 0; i < stateRegion.States.Count; i++)
                {
                    // States are walked in the dictionary's enumeration order; each key is the
                    // strategy, and its value pairs a structure with its extent subdivision.
                    var stateType = stateRegion.States.Keys.ElementAt(i);
                    var tuple = stateRegion.States[stateType];
                    var structure = tuple.Item1;

                    ghStructures.Add(new GH_Structure(structure));
                    // Each extent is given the result of cloning the input plane.
                    ghBoundaries.Add(new GH_PlanarSubdivision(tuple.Item2, ghBoundary.Plane3d.Clone()));
                    ghStrategies.Add(new GH_RegionStrategy(stateType));

                    // The new entry was just appended at index i+1, so index i is the previous
                    // row: null for the first state, otherwise the structure of state i-1.
                    var structureState = ghStructures[i]?.Value;
                    if (structureState != null)
                    {
                        var previousMemberIds = new HashSet<Guid>(structureState.Members.Select(m => m.Id));
                        // Keeps ids present now but absent before; for example, previous members
                        // {a, b} and current {a, b, c} give HasId over [c].
                        var newIds = new HasId(structure.Members.Select(m => m.Id).Where(id => !previousMemberIds.Contains(id)).ToList());

                        ghConditions.Add(new GH_Condition(newIds));
                    }
                    else
                    {
                        // The first state has no predecessor, so all of its members count as new.
                        ghConditions.Add(new GH_Condition(new TrueCondition<object>()));
                    }
                }

                DA.SetDataList(0, ghStructures);
                DA.SetDataList(1, ghBoundaries);
                DA.SetDataList(2, ghStrategies);
                DA.SetDataList(3, ghConditions);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
            }
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("DF589107-1D41-49D6-BFCD-F9303F682BF4");
    }
}
