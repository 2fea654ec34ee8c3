/*
 * Serves as the base for components that produce member point generators. The subclass builds the
 * base generator from its own inputs, and this class appends one optional member condition input
 * and wraps the result in Conditional when it is set. CreateParameter, ApplyDecorators and
 * CreateGoo share the BaseInputCount offset and the single decorator slot.
 */
using System;
using Grasshopper.Kernel;
using Rhino.PlugIns;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Params;
using RenraNex.GH.Base;
using RenraNex.Members;

namespace RenraNex.GH.Drawing.Points.Members
{
    public abstract class MemberPointGeneratorComponentBase : DecoratedComponentBase<IPointGenerator<Member>, GH_PointGenerator<Member>>
    {
        protected sealed override int MaxDecoratorCount => 1;
        public MemberPointGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname,
            description, category, subcategory)
        {
        }

        protected sealed override GH_PointGenerator<Member> CreateGoo(IPointGenerator<Member> baseObj)
        {
            return new GH_PointGenerator<Member>(baseObj);
        }
        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            IGH_Param param;
            // Decorator offset 0 is the only valid slot: for PointOnMember with BaseInputCount 3,
            // index 3 is the condition and index 4 throws.
            switch (index - BaseInputCount)
            {
                case 0: param = SetupParm(new Condition_Param<Member>(), "Condition", "C", "Condition to filter which members are included", GH_ParamAccess.item, true); break;
                default: throw new ArgumentOutOfRangeException("index");
            }

            return param;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param<Member>(), "Point Generator", "G", "Point Generator", GH_ParamAccess.item);
        }

        protected sealed override IPointGenerator<Member> ApplyDecorators(IPointGenerator<Member> baseObj, IGH_DataAccess DA)
        {
            IPointGenerator<Member> pointGenerator = baseObj;
            // Offset 0 is the condition created above; an unread or null condition returns the
            // base generator unwrapped.
            if (TryGetParamItem<GH_Condition<Member>, ICondition<Member>>(DA, 0, out var condition) && condition != null)
            {
                pointGenerator = new Conditional<Member>(pointGenerator, condition);
            }

            return pointGenerator;
        }
    }
}
