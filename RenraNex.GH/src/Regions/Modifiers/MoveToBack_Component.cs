/*
 * A Grasshopper component with no inputs that emits a new MoveToBack region member modifier each
 * time it solves. Its description says this shifts a member from the region centre to the back
 * face. The output can be added to a member setup's Modifiers list via CreateMemberSetup.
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
    public class MoveToBack_Component : STUDIOLicensedComponent
    {
        public MoveToBack_Component() : base("[MOD] Move To Back", "Back", "Moves a member from the center to the back face of the region", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Nothing is configurable, so the modifier is always built with its parameterless
        /// constructor.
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
            // A new instance is wrapped per solve.
            DA.SetData(0, new GH_RegionMemberModifier(new MoveToBack()));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions locate the component by this Guid.
        /// </summary>
        public override Guid ComponentGuid => new Guid("EFE814B7-B372-419E-8C5E-A6FC01FA06BE");
    }
}
