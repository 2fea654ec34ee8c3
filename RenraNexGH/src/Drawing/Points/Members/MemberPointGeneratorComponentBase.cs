/*
 * Shared base for components that output member point generators. Subclasses declare their own
 * inputs and create the base generator; this class appends one optional member condition input
 * after them. On solve, it wraps the generator in a Conditional when that input holds a non-null
 * condition, then packs the result as goo.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings.Generators.Points;
using RenraNexGH.Base;
using System;

namespace RenraNexGH.Drawing.Points.Members
{
    public abstract class MemberPointGeneratorComponentBase
        : DecoratedComponentBase<IPointGenerator<Member>, GH_PointGenerator<Member>>
    {
        /// <summary>
        /// One decorator slot, matched by the single case in CreateParameter and ApplyDecorators.
        /// </summary>
        protected sealed override int MaxDecoratorCount => 1;

        public MemberPointGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory)
          : base(name, nickname, description, category, subcategory)
        { }

        protected sealed override GH_PointGenerator<Member> CreateGoo(IPointGenerator<Member> baseObj)
            => new(baseObj);

        /// <summary>
        /// The index is shifted by BaseInputCount because the condition follows the subclass
        /// inputs. With BaseInputCount 3, as in the point-on-member component, index 3 is the
        /// condition and any other index throws.
        /// </summary>
        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            IGH_Param param;
            switch (index - BaseInputCount)
            {
                case 0:
                    param = SetupParm(new Condition_Param<Member>(),
                        "Condition", "C", "Condition to filter which members are included", GH_ParamAccess.item, true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("index");
            }
            return param;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param<Member>(), "Point Generator", "G", "Point Generator", GH_ParamAccess.item);
        }

        /// <summary>
        /// With no condition, or a null one, the base generator passes through unchanged.
        /// </summary>
        protected sealed override IPointGenerator<Member> ApplyDecorators(IPointGenerator<Member> baseObj,
            IGH_DataAccess DA)
        {
            IPointGenerator<Member> decorated = baseObj;

            if (TryGetParamItem<GH_Condition<Member>, ICondition<Member>>(DA, 0, out ICondition<Member>? condition) && condition is not null)
            {
                decorated = new Conditional<Member>(decorated, condition);
            }

            return decorated;
        }
    }
}
