/*
 * Shared base for generic drawing generator components. Subclasses build a base IDrawingGenerator,
 * and this class supplies the output parameter, the goo wrapper and up to two extra inputs. Those
 * inputs decorate the result with a style override and a condition.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using RenraNex.GH.Core.Params;
using RenraNexGH.Base;
using System;

namespace RenraNexGH.Drawing.Generic
{

    public abstract class GenericDrawingGeneratorComponentBase : DecoratedComponentBase<IDrawingGenerator, GH_DrawingGenerator>
    {
        protected sealed override int MaxDecoratorCount => 2;

        public GenericDrawingGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory) { }

        protected sealed override GH_DrawingGenerator CreateGoo(IDrawingGenerator baseObj) => new GH_DrawingGenerator(baseObj);

        /// <summary>
        /// The index is shifted by BaseInputCount, so the first extra input after a subclass's own
        /// inputs is the style and the second is the condition. For example, with BaseInputCount 4,
        /// index 4 gives Style, index 5 gives Condition, and any other index throws.
        /// </summary>
        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            int idx = index - BaseInputCount;
            return idx switch
            {
                0 => SetupParm(new ElementStyle_Param(), "Style", "S", "Element style override", GH_ParamAccess.item, true),
                1 => SetupParm(new Condition_Param(), "Condition", "C", "Condition to filter which objects are drawn", GH_ParamAccess.item, true),
                _ => throw new ArgumentOutOfRangeException(nameof(index))
            };
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DrawingGenerator_Param(), "Drawing Generator", "G", "Drawing Generator", GH_ParamAccess.item);
        }

        // ---------------------  decorators  ------------------- //

        protected sealed override IDrawingGenerator ApplyDecorators(IDrawingGenerator baseObj, IGH_DataAccess DA)
        {
            // Each decorator is applied only when its input yields a non-null value. With neither,
            // the base generator is returned unchanged.
            var result = baseObj;

            // oder matters, so style should ideally come before conditional
            if (TryGetParamItem<GH_ElementStyle, ElementStyle>(DA, 0, out ElementStyle style) && style != null)
                result = StyleProviderFactory.Create(result, style);


            // The condition factory receives the already styled generator, so the condition
            // becomes the outermost layer.
            if (TryGetParamItem<GH_Condition, ICondition>(DA, 1, out ICondition condition) && condition != null)
                result = ConditionalFactory.Create(result, condition);

            return result;
        }
    }
}
