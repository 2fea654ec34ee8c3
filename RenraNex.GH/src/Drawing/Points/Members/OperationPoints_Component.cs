/*
 * Provides a component that builds an OperationPoints member point generator from an optional
 * operation condition, with the inherited member condition input appended after it.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Params;
using RenraNex.Drawings.Points.Members;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Operations;

namespace RenraNex.GH.Drawing.Points.Members
{
    public class OperationPoints_Component : MemberPointGeneratorComponentBase
    {
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("BD1E03C0-BDD5-40ED-8089-EAD8DF05A96E");
        public OperationPoints_Component() : base("[Member] Operation Points", "OpPt", "Gets operation points of a member",
            "RenraNex.Drawings", "Point")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // This condition is typed on IOperation and is separate from the inherited Member
            // condition at index 1.
            pManager.AddParameter(new Condition_Param<IOperation>(), "Operation Condition", "C", "Operation Condition", GH_ParamAccess.item);
            pManager[0].Optional = true;
        }

        protected override IPointGenerator<Member> CreateBase(IGH_DataAccess DA)
        {
            // If no item is read, conditionGoo keeps its freshly constructed Value, which the null
            // check below covers if it is null.
            var conditionGoo = new GH_Condition<IOperation>();
            DA.GetData(0, ref conditionGoo);
            ICondition<IOperation> condition = conditionGoo.Value;
            // A missing or null condition is replaced by a TrueCondition, so OperationPoints never
            // receives null.
            if(condition == null)
                condition = new TrueCondition<IOperation>();
            return new OperationPoints(condition);
        }
    }
}
