/*
 * Abstract base for components that build a typed drawing generator and optionally wrap it in up
 * to two decorators, a style override and a condition filter. CreateParameter supplies the
 * decorator inputs that sit after the subclass's base inputs. ApplyDecorators wraps the base
 * generator with whichever decorators are present. CreateGoo packages the result for the single
 * generator output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNexGH.Base;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using System;

namespace RenraNexGH.Drawing.Generic
{
    public abstract class DecoratedDrawingGeneratorComponentBase<TSubj> : DecoratedComponentBase<STUDIO.Core.Drawings.IDrawingGenerator<TSubj>, RenraNex.GH.Core.Params.GH_DrawingGenerator<TSubj>>
    {
        /// <summary>
        /// Sealed at two because CreateParameter handles only decorator positions 0 and 1.
        /// </summary>
        protected sealed override int MaxDecoratorCount => 2;
        public DecoratedDrawingGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory)
            : base(name, nickname, description, category, subcategory)
        {
        }

        protected sealed override RenraNex.GH.Core.Params.GH_DrawingGenerator<TSubj> CreateGoo(IDrawingGenerator<TSubj> baseObj)
        {
            return new RenraNex.GH.Core.Params.GH_DrawingGenerator<TSubj>(baseObj);
        }

        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Decorator inputs follow the base inputs. With BaseInputCount 2, index 2 maps to
            // Style and index 3 to Condition.
            var decoIndex = index - BaseInputCount;

            IGH_Param param;
            switch (decoIndex)
            {
                case 0:
                    param = SetupParm(new STUDIO.GH.Drawings.ElementStyle_Param(), "Style", "S", "Element style override", GH_ParamAccess.item, true);
                    break;
                case 1:
                    param = SetupParm(new RenraNex.GH.Core.Params.Condition_Param(), "Condition", "C", "Condition to filter which objects are drawn", GH_ParamAccess.item, true);
                    break;
                // Any position past the two decorators throws.
                default:
                    throw new ArgumentOutOfRangeException("index");
            }
            return param;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.DrawingGenerator_Param(), "Drawing Generator", "G", "Drawing Generator", GH_ParamAccess.item);
        }

        protected sealed override IDrawingGenerator<TSubj> ApplyDecorators(IDrawingGenerator<TSubj> baseObj, IGH_DataAccess DA)
        {
            IDrawingGenerator<TSubj> outputGenerator = baseObj;

            // Style is applied first and the condition last, so a fully decorated result is a
            // Conditional wrapping a StyleProvider wrapping the base generator.
            if (TryGetParamItem<STUDIO.GH.Drawings.GH_ElementStyle, ElementStyle>(DA, 0, out var styleProvider))
            {
                // A style item that is retrieved but null leaves the generator unchanged; the
                // condition check below behaves the same way.
                if (styleProvider != null)
                    outputGenerator = new StyleProvider<TSubj>(outputGenerator, styleProvider);
            }

            if (TryGetParamItem<RenraNex.GH.Core.Params.GH_Condition<TSubj>, STUDIO.Core.Conditions.ICondition<TSubj>>(DA, 1, out var condition))
            {
                if (condition != null)
                    outputGenerator = new Conditional<TSubj>(outputGenerator, condition);
            }

            return outputGenerator;

        }
    }
}
