/*
 * Builds a naming setup that gives one fixed name to the members selected by an optional
 * condition, and outputs it as a naming setup item. The name input is required, and the component
 * produces nothing without it. A missing or empty condition falls back to a TrueCondition.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Members.Helpers.Naming;
using System;
using System.Drawing;

namespace RenraNexGH.Members.Naming
{
    public class TypicalNamingSchemeSetup_Component : STUDIOLicensedComponent
    {
        public TypicalNamingSchemeSetup_Component() : base("Typical Naming Setup", "TypName", "Create a setup for a naming scheme that names all members the same thing", "RenraNex", "01_Members") { }

        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item); pManager[0].Optional = true;
            // No default is registered and the input is not optional, so the name must come from
            // upstream.
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new NamingSetup_Param(), "Naming Setup", "S", "Member naming scheme group", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<Member> conditionGoo = new();
            string name = string.Empty;

            // The condition result is not checked because the input is optional. Whatever GetData
            // leaves behind is resolved by the null-coalescing fallback below.
            DA.GetData(0, ref conditionGoo);

            // A missing name stops the component before any setup is built, so no nameless setup
            // is output.
            if ( !DA.GetData(1, ref name) ) { return; } 

            ICondition<Member> condition = conditionGoo?.Value ?? new TrueCondition<Member>();

            // The constructor takes the name first and the condition second, the reverse of the
            // input order.
            TypicalNamingSetup naming = new(name, condition);

            DA.SetData(0, new GH_NamingSetup(naming));

        }


        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("a4cd866f-35a1-4d5c-860c-a92e14c3f2a8");
    }
}
