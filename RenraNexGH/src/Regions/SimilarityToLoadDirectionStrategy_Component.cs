/*
 * Builds a region boundary strategy that gives each boundary member one of two member types,
 * chosen by how closely its axis lines up with the load direction. SolveInstance requires a
 * threshold and both member types, and reads an optional one-member-per-edge flag. Only the member
 * type ids reach SimilarityToLoadDirection, which is sent out as a region strategy.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using System;
using RenraNex.Regions.BoundaryStrategies;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;

namespace RenraNexGH.Regions
{

    public class SimilarityToLoadDirectionStrategy_Component : STUDIOLicensedComponent
    {     
        public SimilarityToLoadDirectionStrategy_Component() : base("Similarity To Load Direction Strategy", "LoadSim", "Determine boundary membertype by its similarity to the region load direction.", "RenraNex", "04_Regions")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // By the description, the absolute dot product is compared with the threshold. With
            // the default 0.5, an axis 60° from the load gives |cos 60°| = 0.5, which is at least
            // the threshold, so the member counts as vertical; at 70° it gives about 0.34 and
            // counts as horizontal.
            pManager.AddNumberParameter("Threshold", "T", "Threshold (0 to 1) where the absolute value of the dot product of boundary member axis with load direction determines whether the member is vertical ( >= t) or horizontal ( < t)", GH_ParamAccess.item, 0.5);
            pManager.AddParameter(new MemberType_Param(), "Vertical MemberType", "V", "Member Type for vertical members", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "Horizontal MemberType", "H", "Member Type for horizontal members", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Only One Member Per Edge", "O", "Whether to only have one member per edge (instead of one member per half edge).", GH_ParamAccess.item, false);
            // Only the flag at index 3 is optional. The threshold has a default, but both member
            // types must be supplied.
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Similarity to Load Direction Boundary Strategy", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The 0.0 here is only a placeholder; the registered default of 0.5 arrives through
            // GetData when nothing is connected.
            double threshold = 0.0;
            GH_MemberType vMemberType = new GH_MemberType();
            GH_MemberType hMemberType = new GH_MemberType();
            bool oneMemberPerEdge = false;

            // If the threshold or either member type is missing, the solve ends early and the
            // output stays empty.
            if (!DA.GetData(0, ref threshold)) return;
            if (!DA.GetData(1, ref vMemberType)) return;
            if (!DA.GetData(2, ref hMemberType)) return;
            DA.GetData(3, ref oneMemberPerEdge);

            // Only the ids of the two member types are stored in the strategy, not the member type
            // objects.
            var strategy = new SimilarityToLoadDirection(threshold, vMemberType.Value.Id, hMemberType.Value.Id)
            {
                OnlyOneMemberPerEdge = oneMemberPerEdge
            };

            DA.SetData(0, new GH_RegionStrategy(strategy));

        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("3260AD5B-F071-48DB-BA25-8ECB57DA82F0");
    }
}
