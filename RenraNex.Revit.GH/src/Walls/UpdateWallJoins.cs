/*
 * Grasshopper component that takes one wall, finds the active Revit document through
 * RevitDocProvider, and passes both to WallHelpers.Execute with JoinType.Abut. It has no outputs
 * and no Run toggle, so it calls Execute on every solve that receives a wall, and reports an error
 * instead when no document is found.
 */
using System;
using Autodesk.Revit.DB;
using Grasshopper.Kernel;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.GH.Utilities;
using STUDIO.Revit.Walls;

namespace RenraNex.Revit.GH.Walls
{
    public class UpdateWallJoins : GH_Component
    {
        // The component constructor defines the name, description, and category
        public UpdateWallJoins()
          : base("UpdateJoins", "WallJoins", "Update Wall Joins",
              "RenraNex.Revit", "Elements")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Item access means one wall per solve, so a list of walls runs SolveInstance once per
            // wall.
            pManager.AddParameter(new Params.Wall_Param(), "Wall", "W", "Wall element to get framing data for", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // nothing to do since we are modifying the inputs
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Wall wallGoo = new GH_Wall();
            // GetData returns false when the input holds no data, which ends the solve quietly.
            if (!DA.GetData(0, ref wallGoo)) return;

            var doc = RevitDocProvider.TryGetActiveDocument();
            // Null here means the Rhino.Inside.Revit type or its active document could not be
            // reached.
            if (doc is null)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No active Revit document (are you running inside Revit?)");
                return;
            }

            WallHelpers.Execute(doc, wallGoo.Value, JoinType.Abut);
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper uses this fixed GUID to match saved definitions to this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("EBC41D4F-3A8F-4D97-AE32-0F63E32B5041");
    }
}
