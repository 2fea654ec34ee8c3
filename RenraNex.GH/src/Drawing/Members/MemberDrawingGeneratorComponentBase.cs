/*
 * Builds a member drawing generator component. Concrete subclasses supply the base generator, and
 * this class adds up to two optional decorator inputs and wraps the result. CreateParameter
 * creates the style input in the first slot after the subclass's own inputs and the condition
 * input in the next. ApplyDecorators reads both back and wraps the base generator, style first and
 * condition outermost. CreateGoo packages the final generator for the single output registered
 * here.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using RenraNex.GH.Base;
using RenraNex.Members;

namespace RenraNex.GH.Drawing.Members
{
    public abstract class MemberDrawingGeneratorComponentBase : DecoratedComponentBase<IDrawingGenerator<Member>, GH_DrawingGenerator<Member>>
    {
        /// <summary>
        /// Two decorator slots, matching the two cases in CreateParameter and the two reads in
        /// ApplyDecorators.
        /// </summary>
        protected sealed override int MaxDecoratorCount => 2;
        public MemberDrawingGeneratorComponentBase(string name, string nickname, string description, string category, string subCategory) : base(name, nickname,
            description, category, subCategory)
        {
        }

        protected sealed override GH_DrawingGenerator<Member> CreateGoo(IDrawingGenerator<Member> baseObj)
        {
            return new GH_DrawingGenerator<Member>(baseObj);
        }

        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Offset past the subclass's own inputs: with BaseInputCount 2, index 2 gives the
            // style input, index 3 the condition, and any other index throws.
            int baseIndexDiff = index - BaseInputCount;
            IGH_Param param;
            switch (baseIndexDiff)
            {
                case 0: param = SetupParm(new ElementStyle_Param(), "Style", "S", "Element style override", GH_ParamAccess.item, true); break;
                case 1: param = SetupParm(new Condition_Param<Member>(), "Condition", "C", "Condition to filter which members are drawn", GH_ParamAccess.item, true); break;
                default: throw new ArgumentOutOfRangeException("index");
            }

            return param;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DrawingGenerator_Param<Member>(), "Drawing Generator", "G", "Drawing Generator", GH_ParamAccess.item);
        }

        protected sealed override IDrawingGenerator<Member> ApplyDecorators(IDrawingGenerator<Member> baseObj, IGH_DataAccess DA)
        {
            IDrawingGenerator<Member> drawingGenerator = baseObj;
            // Indices 0 and 1 are the same decorator offsets used in CreateParameter, not absolute
            // input indices; an unread or null item leaves the generator unwrapped.
            if(TryGetParamItem<GH_ElementStyle, ElementStyle>(DA, 0, out var elementStyle) && elementStyle != null)
            {
                drawingGenerator = new StyleProvider<Member>(drawingGenerator, elementStyle);
            }
            // Applied after the style, so the Conditional wraps the StyleProvider and is the
            // outermost layer.
            if (TryGetParamItem<GH_Condition<Member>, ICondition<Member>>(DA, 1, out var condition) && condition != null)
            {
                drawingGenerator = new Conditional<Member>(drawingGenerator, condition);
            }

            return drawingGenerator;
        }
    }
}
