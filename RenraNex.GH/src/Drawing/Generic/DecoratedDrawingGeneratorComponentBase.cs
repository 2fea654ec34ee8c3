/*
 * Base for components that output a typed drawing generator. A subclass builds the core generator,
 * and this class appends two optional decorator inputs after the subclass's own inputs. Style and
 * Condition then wrap that generator in turn. The result leaves through a single drawing generator
 * output.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using System;
using Grasshopper.Kernel.Parameters;
using STUDIO.GH.Params;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Style;
using STUDIO.RhinoCommon.Drawings;
using STUDIO.GH.Drawings;

namespace RenraNex.GH.Drawing.Generic
{
    public abstract class DecoratedDrawingGeneratorComponentBase<TSubj>
        : RenraNex.GH.Base.DecoratedComponentBase<
            STUDIO.Core.Drawings.IDrawingGenerator<TSubj>,
            GH_DrawingGenerator<TSubj>>
    {
        /// <summary>
        /// Sealed at 2 to match the two cases in CreateParameter; a larger count would reach the
        /// throwing default branch.
        /// </summary>
        protected override sealed int MaxDecoratorCount => 2;
        public DecoratedDrawingGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory) { }

        protected sealed override GH_DrawingGenerator<TSubj> CreateGoo(STUDIO.Core.Drawings.IDrawingGenerator<TSubj> baseObj)
        {
            return new GH_DrawingGenerator<TSubj>(baseObj);
        }

        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Decorator inputs sit after the base inputs. With BaseInputCount 2, index 2 gives
            // Style (decIndex 0) and index 3 gives Condition (decIndex 1).
            int decIndex = index - BaseInputCount;
            switch (decIndex)
            {
                case 0:
                    return SetupParm(new ElementStyle_Param(), "Style", "S", "Element style override", GH_ParamAccess.item, true);
                case 1:
                    return SetupParm(new Condition_Param(), "Condition", "C", "Condition to filter which objects are drawn", GH_ParamAccess.item, true);
                default:
                    throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DrawingGenerator_Param(), "Drawing Generator", "G", "Drawing Generator", GH_ParamAccess.item);
        }

        protected override sealed STUDIO.Core.Drawings.IDrawingGenerator<TSubj> ApplyDecorators(STUDIO.Core.Drawings.IDrawingGenerator<TSubj> baseObj, IGH_DataAccess DA)
        {
            // Wrapping order matters: style goes on first and the condition wraps the styled
            // generator. A missing or null value leaves that layer out.
            var gen = baseObj;
            // Style
            if (TryGetParamItem<GH_ElementStyle, ElementStyle>(DA, 0, out var style) && style != null)
            {
                gen = new StyleProvider<TSubj>(gen, style);
            }
            //Condition
            if (TryGetParamItem<GH_Condition<TSubj>, STUDIO.Core.Conditions.ICondition<TSubj>>(DA, 1, out var cond) && cond != null)
            {
                // The condition becomes the outermost wrapper around everything built so far.
                gen = new STUDIO.Core.Drawings.Generators.Conditional<TSubj>(gen, cond);
            }

            return gen;
        }
    }
}
