/*
 * A Grasshopper component with no inputs that produces a new PreventJoin region member modifier on
 * each solve. Its description says this stops the member joining with other members. The result is
 * meant to be listed among a member setup's Modifiers through CreateMemberSetup.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex;
using RenraNex.Regions.Modifiers;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Regions.Modifiers
{
    public class PreventJoin_Component : STUDIOLicensedComponent
    {
        public PreventJoin_Component() : base("[MOD] Prevent Join", "NoJoin", "Prevents a member from joining with other members", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// With no inputs, the modifier is always created with its parameterless constructor.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A new instance is wrapped and output on every solve.
            DA.SetData(0, new GH_RegionMemberModifier(new PreventJoin()));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions refer to this component through this Guid.
        /// </summary>
        public override Guid ComponentGuid => new Guid("A298DBE6-C70B-4092-B567-44DF8157FB10");
    }
}
