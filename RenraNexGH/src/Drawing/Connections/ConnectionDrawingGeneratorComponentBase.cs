using Grasshopper.Kernel;
using System;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Drawings;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using RenraNexGH.Base;
using RenraNex.Connections;

namespace RenraNexGH.Drawing.Connections
{
    /// <summary>
    /// Base generator for connection drawing generators.
    /// </summary>
    /// <remarks>
    /// Provides two decorator inputs (ElementStyle, Condition) that are
    /// applied to a supplied drawing generator.
    /// </remarks>
    public abstract class ConnectionDrawingGeneratorComponentBase : DecoratedComponentBase<IDrawingGenerator<Connection>, RenraNex.GH.Core.Params.GH_DrawingGenerator<RenraNex.Connections.Connection>>
    {
        /// <summary>Two decorator slots.</summary>
        protected sealed override int MaxDecoratorCount => 2;

        /// <summary>
        /// Initializes the base generator.
        /// </summary>
        public ConnectionDrawingGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        /// <summary>Wrap a generator in the Grasshopper goo that gets emitted on the canvas.</summary>
        protected sealed override RenraNex.GH.Core.Params.GH_DrawingGenerator<RenraNex.Connections.Connection> CreateGoo(IDrawingGenerator<RenraNex.Connections.Connection> baseObj)
        {
            return new RenraNex.GH.Core.Params.GH_DrawingGenerator<RenraNex.Connections.Connection>(baseObj);
        }

        /// <summary>
        /// Register decorator inputs in a stable order: Style, Condition.
        /// </summary>
        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Decorator inputs follow the base inputs, so indices are shifted by BaseInputCount; 0
            // is style and 1 is condition.
            int adjustedIndex = index - BaseInputCount;
            return adjustedIndex switch
            {
                0 => SetupParm(new STUDIO.GH.Drawings.ElementStyle_Param(), "Style", "S", "Element style override", GH_ParamAccess.item, true),
                1 => SetupParm(new Condition_Param<Connection>(), "Condition", "C", "Condition to filter which connections are drawn", GH_ParamAccess.item, true),
                _ => throw new ArgumentOutOfRangeException(nameof(index))
            };
        }

        /// <summary>Output the decorated drawing generator goo.</summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.DrawingGenerator_Param<RenraNex.Connections.Connection>(), "Drawing Generator", "G", "Drawing Generator", GH_ParamAccess.item);
        }

        /// <summary>
        /// Wraps the base generator with the style and condition supplied on the decorator inputs.
        /// </summary>
        protected sealed override IDrawingGenerator<RenraNex.Connections.Connection> ApplyDecorators(IDrawingGenerator<RenraNex.Connections.Connection> baseObj, IGH_DataAccess DA)
        {
            // Decorators wrap in a fixed order: style first, then condition, so the condition is
            // the outermost layer.
            IDrawingGenerator<RenraNex.Connections.Connection> generator = baseObj;

            // A missing or null style leaves the generator unwrapped.
            if (TryGetParamItem<GH_ElementStyle, STUDIO.Core.Drawings.Style.ElementStyle>(DA, 0, out STUDIO.Core.Drawings.Style.ElementStyle? style) && style != null)
            { generator = new StyleProvider<RenraNex.Connections.Connection>(generator, style); }

            // The condition wraps whatever came before, including a style provider, so
            // filtered-out connections skip the styled generator as well.
            if (TryGetParamItem<GH_Condition<RenraNex.Connections.Connection>, STUDIO.Core.Conditions.ICondition<RenraNex.Connections.Connection>>(DA, 1, out STUDIO.Core.Conditions.ICondition<RenraNex.Connections.Connection>? condition) && condition != null)
            { generator = new Conditional<RenraNex.Connections.Connection>(generator, condition); }

            return generator;
        }
    }
}
