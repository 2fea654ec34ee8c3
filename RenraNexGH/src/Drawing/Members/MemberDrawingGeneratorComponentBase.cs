/*
 * Builds member drawing generators for Grasshopper components. Subclasses supply the base
 * generator, and this class adds up to two optional decorator inputs after the subclass inputs: a
 * style override and a member condition. On solve, the base generator is wrapped by each decorator
 * that received a non-null value, and the result is then wrapped in goo for output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using RenraNexGH.Base;
using System;

namespace RenraNexGH.Drawing.Members
{
    public abstract class MemberDrawingGeneratorComponentBase
        : DecoratedComponentBase<IDrawingGenerator<Member>, GH_DrawingGenerator<Member>>
    {
        /// <summary>
        /// Matches the two decorator slots handled in CreateParameter and ApplyDecorators.
        /// </summary>
        protected sealed override int MaxDecoratorCount => 2;

        public MemberDrawingGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory)
          : base(name, nickname, description, category, subcategory)
        { }

        protected sealed override GH_DrawingGenerator<Member> CreateGoo(IDrawingGenerator<Member> baseObj)
            => new(baseObj);

        /// <summary>
        /// Decorator inputs follow the subclass inputs, so the index is shifted by BaseInputCount.
        /// With BaseInputCount 1, index 1 gives the style input and index 2 the condition. Any
        /// other offset throws, including one from an index below BaseInputCount. The side argument
        /// is not consulted.
        /// </summary>
        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            int relIndex = index - BaseInputCount;
            IGH_Param param;
            switch (relIndex)
            {
                case 0:
                    param = SetupParm(new ElementStyle_Param(),
                        "Style", "S", "Element style override", GH_ParamAccess.item, true);
                    break;
                case 1:
                    param = SetupParm(new Condition_Param<Member>(),
                        "Condition", "C", "Condition to filter which members are drawn", GH_ParamAccess.item, true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("index");
            }
            return param;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DrawingGenerator_Param<Member>(), "Drawing Generator", "G", "Drawing Generator", GH_ParamAccess.item);
        }

        /// <summary>
        /// Slots 0 and 1 match the cases in CreateParameter. The style wrapper is applied first and
        /// the condition wrapper last, so the condition is the outermost layer. With neither input
        /// set, the base generator is returned unchanged.
        /// </summary>
        protected sealed override IDrawingGenerator<Member> ApplyDecorators(IDrawingGenerator<Member> baseObj,
            IGH_DataAccess DA)
        {
            IDrawingGenerator<Member> decorated = baseObj;

            if (TryGetParamItem<GH_ElementStyle, ElementStyle>(DA, 0, out ElementStyle? style) && style is not null)
            {
                decorated = new StyleProvider<Member>(decorated, style);
            }

            if (TryGetParamItem<GH_Condition<Member>, ICondition<Member>>(DA, 1, out ICondition<Member>? condition) && condition is not null)
            {
                decorated = new Conditional<Member>(decorated, condition);
            }

            return decorated;
        }
    }
}
