/*
 * A Grasshopper component with no inputs that outputs a new AvoidConnectionClash region member
 * modifier on every solve. The output can feed the Modifiers list of CreateMemberSetup.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex;
using RenraNex.Regions.Modifiers;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Regions.Modifiers
{
    public class AvoidConnectionClash_Component : STUDIOLicensedComponent
    {
        public AvoidConnectionClash_Component() : base("[MOD] Avoid Connection Clash", "NoClash", "Offsets a member to avoid clashes", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// With no inputs there is nothing to configure, and every instance produces an equivalent
        /// modifier.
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
            // A new modifier object is created on each solve rather than being cached in a field.
            DA.SetData(0, new GH_RegionMemberModifier(new AvoidConnectionClash()));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions find this component by its Guid, so the value must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("D2CD8009-81E1-4E7F-B5D7-8081ABC9EF81");
    }
}
