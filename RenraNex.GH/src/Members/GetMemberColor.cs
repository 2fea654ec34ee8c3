/*
 * Picks a colouring rule from an integer code and returns the colour that rule gives for a member.
 * SolveInstance needs both the member and the code; if either cannot be read it returns without
 * output. The code selects one of five rule classes, and any other value falls through to a
 * uniform rule. The chosen rule receives the unwrapped Member, and its colour goes to the single
 * output.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Members.ColorRules;
using STUDIO.GH.Components;

namespace RenraNex.GH.Members
{
    public class GetMemberColor : STUDIOLicensedComponent
    {
        public GetMemberColor() : base("Get Member Color", "MColor", "Get a member color by x", "RenraNex", "01_Members")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member", GH_ParamAccess.item);
            // No default is registered, so this input must be connected or the solve stops early.
            pManager.AddIntegerParameter("Color By", "B", "0 = assembly, 1 = member, 2 = structure, 3 = member type, 4 = gauge", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddColourParameter("Color", "C", "Color", GH_ParamAccess.item);
        }

        /// <summary>
        /// Rule objects are created fresh on each solve; none persists between calls.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Member member = new GH_Member();
            int colorByIndex = 0;

            if (!DA.GetData(0, ref member))
                return;
            
            if (!DA.GetData(1, ref colorByIndex))
                return;

            Color color;
            IColorByRule<Member> rule;
            // Codes follow the input description: for example 3 selects ByType, while 5 or -1 hit
            // the default case and select Uniform.
            switch (colorByIndex)
            {
                case 0: 
                    rule = new ByAssembly();
                    break;
                case 1:
                    rule = new BySelf();
                    break;
                case 2:
                    rule = new ByStructure();
                    break;
                case 3:
                    rule = new ByType();
                    break;
                case 4:
                    rule = new ByGauge();
                    break;
                default:
                    rule = new Uniform();
                    break;
            }

            // The rule works on the Member inside the wrapper, not on the Grasshopper wrapper
            // itself.
            color = rule.GetColor(member.Value);
            DA.SetData(0, color);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("A82873DD-6919-41AE-9FE8-FCE55250468D");
    }
}
