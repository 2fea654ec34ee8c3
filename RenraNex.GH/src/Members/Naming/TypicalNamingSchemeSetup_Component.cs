/*
 * Builds a naming setup that gives one fixed name to every member matching a condition. The name
 * is required; when the condition is missing, a TrueCondition is used so the name applies to all
 * members. The result is output as a naming setup wrapper, the same output type the sorted naming
 * component produces.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Members.Helpers.Naming;
using System;
using System.Drawing;

namespace RenraNex.GH.Members.Naming
{
    public class TypicalNamingSchemeSetup_Component : STUDIOLicensedComponent
    {
        public TypicalNamingSchemeSetup_Component()
          : base("Typical Naming Setup", "TypName", "Create a setup for a naming scheme that names all members the same thing", "RenraNex", "01_Members")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            pManager[0].Optional = true;
            // The name has no default and is not optional, so the component produces no setup
            // until it is given.
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new NamingSetup_Param(), "Naming Setup", "S", "Member naming scheme group", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Replaced by GetData only when a condition is connected; otherwise it stays a wrapper
            // with no value.
            GH_Condition<Member> ghMemberCondition = new GH_Condition<Member>();
            string name = string.Empty;
            DA.GetData(0, ref ghMemberCondition);
            // The condition is read first, but a missing name stops the solve before any setup is
            // built.
            if (!DA.GetData(1, ref name))
                return;
            // A null wrapper or an empty one both lead to the TrueCondition fallback below.
            object condition = ghMemberCondition == null ? null : ghMemberCondition.Value;
            if (condition == null)
                condition = new TrueCondition<Member>();
            // The name comes first here, unlike the sorted setup, where the condition comes first.
            TypicalNamingSetup typicalNamingSetup = new TypicalNamingSetup(name, (ICondition<Member>)condition);
            DA.SetData(0, new GH_NamingSetup(typicalNamingSetup));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("a4cd866f-35a1-4d5c-860c-a92e14c3f2a8");
    }
}
