/*
 * Grasshopper component that builds a BoxHeader region strategy from a stud member type and a
 * track member type. The strategy is output wrapped in a GH_RegionStrategy. Both inputs are
 * required, and each must hold a StudMemberType. A member type of another kind is reported as an
 * error runtime message on the component.
 */
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Regions.FillStrategies.Header;
using Grasshopper.Kernel;
using System;

namespace RenraNexGH.Regions
{
    public class BoxHeaderStrategy_Component : STUDIOLicensedComponent
    {

        public BoxHeaderStrategy_Component() : base("Box Header Strategy", "BoxHeader", "Create a Box Header Strategy", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberType_Param(), "Stud Member Type", "S", "Member Type", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "Track Member Type", "T", "Member Type", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_MemberType stud = new GH_MemberType();
            GH_MemberType track = new GH_MemberType();

            // A missing stud or track input ends the solve with no strategy output.
            if (!DA.GetData(0, ref stud))
                return;

            if (!DA.GetData(1, ref track))
                return;

            var s = stud.Value as StudMemberType;
            if (s == null)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"MemberType must be a StudMemberType");

            // The track input is also cast to StudMemberType, so a track member type must itself
            // be a stud member type to pass this check.
            var t = track.Value as StudMemberType;
            if (t == null)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"MemberType must be a StudMemberType");

            // The stud type is the first BoxHeader argument and the track type is the second;
            // swapping the inputs swaps their roles.
            var strategy = new BoxHeader(s, t);

            DA.SetData(0, new GH_RegionStrategy(strategy));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("DDDA5714-E1ED-4168-8AE4-85DA3A9FB617");
    }
}
