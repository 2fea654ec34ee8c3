/*
 * Component that builds an OperationPoints member point generator filtered by an optional
 * operation condition. The base class then adds its own member condition input after this one.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Drawings.Points.Members;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Operations;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Drawings.Generators.Points;
using System;

namespace RenraNexGH.Drawing.Points.Members
{
    public class OperationPoints_Component : MemberPointGeneratorComponentBase
    {
        protected override int BaseInputCount => 1;

        #region Basic Boilerplate

        public OperationPoints_Component()
          : base("[Member] Operation Points", "OpPt", "Gets operation points of a member",
              "RenraNex.Drawings", "Point")
        { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override System.Guid ComponentGuid
            => new System.Guid("BD1E03C0-BDD5-40ED-8089-EAD8DF05A96E");

        #endregion

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(
                new Condition_Param<IOperation>(),
                "Operation Condition",
                "C",
                "Operation Condition",
                GH_ParamAccess.item);


            // Optional, so the component still solves when no operation condition is connected.
            pManager[0].Optional = true;
        }

        /// <summary>
        /// The GetData result is ignored, so with nothing connected the goo stays
        /// default-constructed. A null Value falls back to a TrueCondition, so OperationPoints
        /// always receives a condition object. This operation condition is separate from the member
        /// condition input added by the base class.
        /// </summary>
        protected override IPointGenerator<Member> CreateBase(IGH_DataAccess DA)
        {
            GH_Condition<IOperation> opConditionGoo = new();
            DA.GetData(0, ref opConditionGoo);

            var condition = opConditionGoo.Value ?? new TrueCondition<IOperation>();

            return new OperationPoints((ICondition<IOperation>)condition);
        }
    }
}
