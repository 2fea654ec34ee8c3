/*
 * Builds a generator for the hard-side line of a stud member, configured by a colour rule chosen
 * from an integer input. The rule selection is the same as in the member shape component.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Drawings;
using RenraNex.Members;
using RenraNex.Members.ColorRules;
using System;
using System.Drawing;
using Drawings = RenraNex.Drawings.Members;

namespace RenraNex.GH.Drawing.Members
{
    public class StudHardSideLine_Component : MemberDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Equals the single Color Rule input registered below.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("B418F5FE-2CDF-4CD6-AF0B-2B111507D842");

        public StudHardSideLine_Component() : base(
            name: "[Member] Stud Hard Side Line",
            nickname: "HardSide",
            description: "Draws the hard side of a stud member",
            category: "RenraNex.Drawings",
            subCategory: "Members")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Color Rule", "C", "Color By Rule", GH_ParamAccess.item, 0);

            pManager[0].Optional = true;
        }
        protected override IDrawingGenerator<Member> CreateBase(IGH_DataAccess DA)
        {
            int colorEnum = 0;
            DA.GetData(0, ref colorEnum);
            // Codes 0 to 4 pick ByAssembly, BySelf, ByStructure, ByType or ByGauge, and any other
            // integer gives Uniform. This mapping duplicates MemberShape_Component's, so the two
            // must be changed together for the same code to mean the same rule.
            var colorRule = colorEnum switch
            {
                0 => (IColorByRule<Member>)new ByAssembly(),
                1 => (IColorByRule<Member>)new BySelf(),
                2 => (IColorByRule<Member>)new ByStructure(),
                3 => (IColorByRule<Member>)new ByType(),
                4 => (IColorByRule<Member>)new ByGauge(),
                _ => (IColorByRule<Member>)new Uniform(),
            };

            return new Drawings.Members.StudHardSideLine()
            {
                ColorRule = colorRule
            };
        }
    }
}
