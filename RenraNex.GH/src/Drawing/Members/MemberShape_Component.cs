/*
 * Builds a member shape drawing generator whose only setting is a colour rule. The rule is chosen
 * from an integer input.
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
    public class MemberShape_Component : MemberDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Equals the single Color Rule input registered below.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("6555A1DD-1F9F-4204-BD8F-2CEFBCEFA556");

        public MemberShape_Component() : base(
            name: "[Member] Shape",
            nickname: "Shape",
            description: "Draws the shape of a member",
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
            // Maps the integer to a rule. The cast on each arm gives the switch expression a
            // common interface type. Codes 0 to 4 select ByAssembly, BySelf, ByStructure, ByType
            // or ByGauge, and any other value, such as -1 or 7, falls through to Uniform. The
            // default input of 0 gives ByAssembly.
            var colorRule = colorEnum switch
            {
                0 => (IColorByRule<Member>)new ByAssembly(),
                1 => (IColorByRule<Member>)new BySelf(),
                2 => (IColorByRule<Member>)new ByStructure(),
                3 => (IColorByRule<Member>)new ByType(),
                4 => (IColorByRule<Member>)new ByGauge(),
                _ => (IColorByRule<Member>)new Uniform(),
            };

            return new Drawings.Members.MemberShape()
            {
                ColorRule = colorRule
            };
        }
    }
}
