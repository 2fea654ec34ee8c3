/*
 * Creates a MemberOnEdge edge strategy from a member setup and a one-member-per-edge flag. Its two
 * fixed inputs come first, and the decorator inputs from EdgeStrategyComponentBase follow from
 * index 2. Both fixed inputs are optional, so CreateBase always returns a strategy. A null setup
 * is replaced by a new default MemberSetup, and the flag defaults to true.
 */
#region Usings

using System;
using RenraNex.Regions.Utility;
using RenraNexGH.Base;

// ReSharper disable ArrangeNamespaceBody

#endregion Usings

namespace RenraNexGH.Regions.Edge
{
    public class MemberOnEdge : EdgeStrategyComponentBase
    {
        /// <summary>
        /// This must equal the number of parameters added in RegisterInputParams, because decorator
        /// slots are found by subtracting it from the parameter index.
        /// </summary>
        protected override int BaseInputCount => 2;

        #region Overrides of DocumentObject

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.tertiary;

        #endregion Overrides of DocumentObject

        #region Implementation of BaseGrasshopperComponent

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("47AC6746-37CA-4EFC-B9E4-4DB66F02B8BD");

        #endregion Implementation of BaseGrasshopperComponent

        #region Constructors

        public MemberOnEdge() : base("[Edge] Member On Edge", "EdgeMem", "Creates members on region half edges", "RenraNex", "04_Regions")
        {
        }

        #endregion Constructors

        #region Overrides of EdgeStrategyComponentBase

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.MemberSetup_Param(), "Member Setup", "M", "Member Setup", Grasshopper.Kernel.GH_ParamAccess.item);
            // The default of true here matches the local default in CreateBase.
            pManager.AddBooleanParameter("One Member Per Edge", "E", "Only allow one member per edge", Grasshopper.Kernel.GH_ParamAccess.item, true);

            pManager[0].Optional = true;
            pManager[1].Optional = true;
        }

        protected override RenraNex.Regions.Strategies.Edge.IEdgeStrategy CreateBase(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            RenraNex.GH.Core.Params.GH_MemberSetup _setup = new RenraNex.GH.Core.Params.GH_MemberSetup();
            bool oneMemberPerEdge = true;

            // The return values are ignored, so the preset defaults remain whenever an input has
            // no data.
            DA.GetData(0, ref _setup);
            DA.GetData(1, ref oneMemberPerEdge);

            // If the wrapper holds null, a freshly constructed MemberSetup is used instead.
            MemberSetup setup = _setup.Value ?? new MemberSetup();

            return new RenraNex.Regions.Strategies.Edge.MemberOnEdge(setup)
            {
                OneMemberPerEdge = oneMemberPerEdge
            };
        }

        #endregion Overrides of EdgeStrategyComponentBase
    }
}
