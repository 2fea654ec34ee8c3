/*
 * Collects a list of member generators, unwraps each one and builds a single MemberGeneratorFill
 * strategy from them. The strategy is output wrapped as a region strategy, so it can feed any
 * input that takes RegionStrategy_Param. The input list is required; with no data, nothing is
 * output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.FillStrategies;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Regions
{
    public class MemberGeneratorStrategy_Component : STUDIOLicensedComponent
    {
        public MemberGeneratorStrategy_Component() : base("Member Generator Strategy",
                                          "MemGen",
                                          "Create a Member Generator Fill Strategy",
                                          "RenraNex",
                                          "04_Regions")
        {
        }

        /// <summary>
        /// Tertiary exposure places this fill strategy in the third group of the 04_Regions panel,
        /// after the division strategies.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberGenerator_Param(), "Member Generators", "MG", "Member Generators", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Ray Gen Fill Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_MemberGenerator> memberGenerators = new List<GH_MemberGenerator>();

            // An empty or unconnected list makes GetDataList return false and ends the solve.
            if (!DA.GetDataList(0, memberGenerators))
                return;


            // The Select keeps input order, so generators reach MemberGeneratorFill in the order
            // they were connected.
            var strategy = new MemberGeneratorFill(memberGenerators.Select(r => r.Value).ToList());

            DA.SetData(0, new GH_RegionStrategy(strategy));
        }



        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("7690FC95-4A32-487F-AE30-4455E3119FB9");
    }




}
