/*
 * Base class for components that output a drawing generator for structures. A subclass supplies
 * the base generator and its own inputs, and this class adds two optional decorator inputs, Style
 * and Condition. CreateParameter builds those inputs at positions after BaseInputCount.
 * ApplyDecorators wraps the base generator in a StyleProvider and then in a Conditional when those
 * inputs carry values, and CreateGoo boxes the result for the Grasshopper output.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Base;
using STUDIO.GH.Params;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using RenraNex.Structures;
using STUDIO.Core.Conditions;

namespace RenraNexGH.Drawing.Structures
{
    public abstract class StructureDrawingGeneratorComponentBase :
     DecoratedComponentBase<IDrawingGenerator<Structure>, GH_DrawingGenerator<Structure>>
    {
        /// <summary>
        /// This is sealed, so every subclass has the two decorators that the switch in
        /// CreateParameter and the reads in ApplyDecorators expect.
        /// </summary>
        protected sealed override int MaxDecoratorCount => 2;

        public StructureDrawingGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory) { }

        protected sealed override GH_DrawingGenerator<Structure> CreateGoo(IDrawingGenerator<Structure> baseObj)
            => new GH_DrawingGenerator<Structure>(baseObj);

        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Decorator params come after the base inputs. Offset 0 is Style and offset 1 is
            // Condition, which matches MaxDecoratorCount = 2.
            int decoratorOffset = index - BaseInputCount;
            // Example with BaseInputCount 1: index 1 gives offset 0 (Style) and index 2 gives
            // offset 1 (Condition). Index 0 gives -1 and index 3 gives 2, and both throw.
            return decoratorOffset switch
            {
                0 => SetupParm(new ElementStyle_Param(), "Style", "S", "Element style override", GH_ParamAccess.item, true),
                1 => SetupParm(new Condition_Param<Structure>(), "Condition", "C", "Condition to filter which structures are drawn", GH_ParamAccess.item, true),
                _ => throw new ArgumentOutOfRangeException(nameof(index))
            };
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DrawingGenerator_Param<Structure>(), "Drawing Generator", "G", "Drawing Generator", GH_ParamAccess.item);
        }

        protected sealed override IDrawingGenerator<Structure> ApplyDecorators(IDrawingGenerator<Structure> baseObj, IGH_DataAccess DA)
        {
            var baseGenerator = baseObj;

            // Style wraps first and Condition wraps outermost. The condition therefore filters
            // before the styled generator is reached.
            if (TryGetParamItem<GH_ElementStyle, ElementStyle>(DA, 0, out var style) && style != null)
                baseGenerator = new STUDIO.Core.Drawings.Generators.StyleProvider<Structure>(baseGenerator, style);

            if (TryGetParamItem<GH_Condition<Structure>, ICondition<Structure>>(DA, 1, out var condition) && condition != null)
                baseGenerator = new STUDIO.Core.Drawings.Generators.Conditional<Structure>(baseGenerator, condition);

            // With neither decorator set, the base object comes back unchanged.
            return baseGenerator;
        }
    }
}
