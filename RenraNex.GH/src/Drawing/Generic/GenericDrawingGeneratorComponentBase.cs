/*
 * Shared base for the generic drawing-generator components. Subclasses build a core generator and
 * declare how many inputs they own through BaseInputCount. This class supplies up to two optional
 * inputs after those, a style override and a condition. ApplyDecorators wraps the core generator
 * first with the style and then with the condition, so the condition wrapper ends up outermost.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Base;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;

namespace RenraNex.GH.Drawing.Generic
{
    public abstract class GenericDrawingGeneratorComponentBase : DecoratedComponentBase<IDrawingGenerator, GH_DrawingGenerator>
    {
        protected sealed override int MaxDecoratorCount => 2;

        public GenericDrawingGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        protected sealed override GH_DrawingGenerator CreateGoo(IDrawingGenerator baseObj) => new GH_DrawingGenerator(baseObj);

        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Decorator inputs are numbered from the end of the subclass's own inputs. With
            // BaseInputCount 3, index 3 gives Style, 4 gives Condition, and any other index
            // throws.
            var idx = index - BaseInputCount;
            return idx switch
            {
                0 => SetupParm(new ElementStyle_Param(), "Style", "S", "Element style override", GH_ParamAccess.item,
                    true),
                1 => SetupParm(new Condition_Param(), "Condition", "C", "Condition to filter which objects are drawn",
                    GH_ParamAccess.item, true),
                _ => throw new ArgumentOutOfRangeException(nameof(index))
            };
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DrawingGenerator_Param(), "Drawing Generator", "G", "Drawing Generator",
                GH_ParamAccess.item);
        }

        protected sealed override IDrawingGenerator ApplyDecorators(IDrawingGenerator baseObj, IGH_DataAccess DA)
        {
            var gen = baseObj;
            // A missing or null style leaves the generator unwrapped at this step.
            if (TryGetParamItem<GH_ElementStyle, STUDIO.Core.Drawings.Style.ElementStyle>(DA, 0, out var style) && style != null)
            {
                gen = StyleProviderFactory.Create(gen, style);
            }

            // The condition wraps whatever the previous step produced, including a style wrapper
            // if one was applied.
            if (TryGetParamItem<GH_Condition, STUDIO.Core.Conditions.ICondition>(DA, 1, out var condition) && condition != null)
            {
                gen = ConditionalFactory.Create(gen, condition);
            }
            
            return gen;
        }
    }
}
