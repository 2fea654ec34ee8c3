/*
 * Exposes a fixed region member modifier as a Grasshopper component. It has no inputs, and on each
 * solve it wraps a new AddAxisAsEdge modifier in GH_RegionMemberModifier goo and sends it to the
 * single output.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;
using System;
using System.Drawing;

namespace RenraNex.GH.Regions.Modifiers
{
    public class AddAxisAsEdge_Component : STUDIOLicensedComponent
    {
        public AddAxisAsEdge_Component() : base("[MOD] Add Axis As Edge", "AxisEdge", "Adds a member axis as an edge in the region psub", "RenraNex", "04_Regions") { }
        public override GH_Exposure Exposure => GH_Exposure.septenary;
        /// <summary>
        /// Left empty, so the component has no inputs and its output never depends on canvas data.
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
            // Index 0 is the Modifier output registered above. Each solve emits a new modifier
            // instance rather than reusing one.
            DA.SetData(0, new GH_RegionMemberModifier(new AddAxisAsEdge()));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("EDCDB00D-79AE-40F5-8C52-1992D0683389");
    }
}
