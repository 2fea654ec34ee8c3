/*
 * Supplies a generator that draws the hard side of a stud member, coloured by a rule chosen with
 * an integer input. CreateBase maps the one Color Rule input to a color rule object the same way
 * the member shape component does. It then returns a StudHardSideLine that uses that rule.
 */
using System;

using Grasshopper.Kernel;

using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;

using RenraNex.Drawings.Members;
using RenraNex.GH.Base;
using RenraNex.GH.Base.Attributes;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Members
{
    /// <summary>
    /// Draws the hard side of a stud member
    /// </summary>
    public class StudHardSideLine_Component : MemberDrawingGeneratorComponentBase
    {
        /// <summary>
        /// This count matches the single Color Rule input, which is read at index 0.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("B418F5FE-2CDF-4CD6-AF0B-2B111507D842");

        public StudHardSideLine_Component() : base("[Member] Stud Hard Side Line", "HardSide", "Draws the hard side of a stud member", "RenraNex.Drawings", "Members")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Color Rule", "C", "Color By Rule", GH_ParamAccess.item, 0); // Optional.

            // Making the input optional lets an unconnected component fall back to rule 0.
            for (int i = 0; i < pManager.ParamCount; i++)
            {
                pManager[i].Optional = true;
            }
        }

        protected override STUDIO.Core.Drawings.IDrawingGenerator<RenraNex.Members.Member> CreateBase(IGH_DataAccess DA)
        {
            int colorRule = 0;
            DA.GetData(0, ref colorRule);

            // The values 0 to 4 pick ByAssembly, BySelf, ByStructure, ByType and ByGauge. Any
            // other integer, such as 7, gives Uniform, so no input is rejected. The default of 0
            // selects ByAssembly.
            RenraNex.Members.ColorRules.IColorByRule<RenraNex.Members.Member> colorRuleType = colorRule switch
            {
                0 => new RenraNex.Members.ColorRules.ByAssembly(),
                1 => new RenraNex.Members.ColorRules.BySelf(),
                2 => new RenraNex.Members.ColorRules.ByStructure(),
                3 => new RenraNex.Members.ColorRules.ByType(),
                4 => new RenraNex.Members.ColorRules.ByGauge(),
                _ => new RenraNex.Members.ColorRules.Uniform()
            };

            return new StudHardSideLine()
            {
                ColorRule = colorRuleType
            };
        }
    }
}
