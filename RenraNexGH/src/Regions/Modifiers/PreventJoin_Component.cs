/*
 * Parameterless component that outputs a newly constructed PreventJoin region member modifier,
 * wrapped in a goo, on every solve, with nothing to configure.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Modifiers;
using System;
using System.Drawing;

namespace RenraNexGH.Regions.Modifiers
{
    public class PreventJoin_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.septenary;


        public PreventJoin_Component()
          : base("[MOD] Prevent Join", "NoJoin", "Prevents a member from joining with other members", 
                "RenraNex", "04_Regions")
        { }

        /// <summary>
        /// No inputs are registered, so SolveInstance reads nothing and always sets its output.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A new instance is created on each solve, so separate solutions do not hand out the
            // same modifier object.
            var modifier = new PreventJoin();
            DA.SetData(0, new GH_RegionMemberModifier(modifier));
        }


        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("A298DBE6-C70B-4092-B567-44DF8157FB10");
    }
}
