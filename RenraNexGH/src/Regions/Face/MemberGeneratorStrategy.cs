/*
 * Wraps a list of member generators into a member generator fill strategy for a face. CreateBase
 * reads the one list input registered below, keeps only the items that unwrap to a
 * MemberGenerator, and hands that list to MemberGeneratorFill. It returns null when the list
 * cannot be read.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Regions.Face;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Strategies.Face.MemberGen;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Regions.Face
{
    public class MemberGeneratorStrategy : FaceStrategyComponentBase
    {
        public MemberGeneratorStrategy() : base("Member Generator Strategy", "MemGen", "Create a Member Generator Fill Strategy", "RenraNex", "04_Regions") { }

        /// <summary>
        /// Equals the number of inputs registered in RegisterInputParams.
        /// </summary>
        protected override int BaseInputCount => 1;

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberGenerator_Param(), "Member Generators", "MG", "Member Generators", GH_ParamAccess.list);

        }

        protected override IFaceStrategy? CreateBase(IGH_DataAccess DA)
        {
            // Input Variables
            List<GH_MemberGenerator>? membergenerators = new List<GH_MemberGenerator>();

            // If the list input cannot be read, no strategy is built.
            if (!DA.GetDataList(0, membergenerators)) return null;

            // Strategy
            return new MemberGeneratorFill(membergenerators.Select(x => x?.Value).OfType<MemberGenerator>().ToList());
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("7690FC95-4A32-487F-AE30-4455E3119FB9");
    }
}
