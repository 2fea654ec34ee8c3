/*
 * Builds a TrimByFace region member modifier from an optional face condition and three removal
 * flags. Every input is optional and no read can stop the solve, so each run sets the output.
 * Unread flags keep local defaults that match the registered ones: remove inside only. A missing
 * condition, or one with a null Value, becomes a TrueCondition over Face2d.
 */
using Grasshopper.Kernel;
using RenraNex.Conditions.Faces;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Modifiers;
using STUDIO.Core.Geometry.Subdivision;
using System;
using System.Drawing;

namespace RenraNexGH.Regions.Modifiers
{
    public class TrimByFace_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.septenary;


        public TrimByFace_Component()
          : base("[MOD] Trim By Face", "Trim", "Trims a generated member based on faces", 
                "RenraNex", "04_Regions")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Face2d>(), "Face Condition", "C", "Face Condition", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Remove Inside", "I", "Remove parts of member inside face", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Remove Outside", "O", "Remove parts of member outside face", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Remove On Edge", "E", "Remove parts of member on face edge", GH_ParamAccess.item, false);

            // All four inputs are optional, so SolveInstance never returns early.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var conFilter = new GH_Condition<Face2d>();
            var removeInside = true;
            var removeOutside = false;
            var removeEdge = false;

            // Return values are ignored; each local keeps its initial value when a read yields
            // nothing.
            DA.GetData(0, ref conFilter);
            DA.GetData(1, ref removeInside);
            DA.GetData(2, ref removeOutside);
            DA.GetData(3, ref removeEdge);

            // A null condition Value is replaced with a TrueCondition over Face2d, so the modifier
            // always receives a condition object.
            var condition = conFilter.Value ?? new STUDIO.Core.Conditions.Primitives.TrueCondition<Face2d>();
            // The constructor order is inside, edge, outside, while the input order is inside,
            // outside, edge. For example, input 2 (Remove Outside) goes to the fourth constructor
            // argument, so keep this mapping when reordering either side.
            var modifier = new TrimByFace(condition, removeInside, removeEdge, removeOutside);
            DA.SetData(0, new GH_RegionMemberModifier(modifier));
        }


        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("E1FAF025-F5C0-4A36-8331-A93AA49351DF");
    }
}
