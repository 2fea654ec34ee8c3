/*
 * Shared Grasshopper component base for face strategies: a subclass builds its base IFaceStrategy
 * from its own inputs, and this class adds up to three optional decorator inputs after those
 * inputs and wraps the strategy to match. CreateParameter builds each decorator parameter from its
 * position past BaseInputCount. ApplyDecorators reads those same three positions and layers
 * Inhibitor, Attributor and Conditional around the base strategy. CreateGoo wraps the result for
 * the single Face Strategy output.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies.Face;
using RenraNexGH.Base;
using System;
using RenraNex.Regions.Strategies.Face.Decorators;
using GH_Boolean = Grasshopper.Kernel.Types.GH_Boolean;
using Param_Boolean = Grasshopper.Kernel.Parameters.Param_Boolean;

namespace RenraNexGH.Regions.Face
{
    public abstract class FaceStrategyComponentBase :
        DecoratedComponentBase<IFaceStrategy, GH_FaceStrategy>
    {
        /// <summary>
        /// Sealed at 3 so the decorator count matches the three cases in CreateParameter; a fourth
        /// position would reach the throwing default branch.
        /// </summary>
        protected override sealed int MaxDecoratorCount => 3;

        public FaceStrategyComponentBase(string name, string nickname, string description, string category, string subcategory)
            : base(name, nickname, description, category, subcategory)
        {
        }

        protected override sealed GH_FaceStrategy CreateGoo(IFaceStrategy baseObj)
            => new GH_FaceStrategy(baseObj);

        public sealed override IGH_Param CreateParameter(
            GH_ParameterSide side,
            int index)
        {
            // Decorator inputs come after the subclass's own inputs. With BaseInputCount 5, index
            // 5 maps to 0 (Condition) and index 7 maps to 2 (Inhibit); any result outside 0 to 2
            // throws.
            var decoratorIndex = index - BaseInputCount;

            return decoratorIndex switch
            {
                0 =>
                    SetupParm(
                        new Condition_Param<Face2d>(),
                        "Condition",
                        "C",
                        "Condition to filter which faces to operate on",
                        GH_ParamAccess.item,
                        true),

                1 =>
                    SetupParm(
                        new Attribute_Param(),
                        "Attributes",
                        "A",
                        "Attributes to be added to all faces the strategy applies to",
                        GH_ParamAccess.list,
                        true),
                2 =>
                    SetupParm(
                        new Param_Boolean(),
                        "Inhibit",
                        "I",
                        "If true, this face will be inhibited for subsequent strategies",
                        GH_ParamAccess.item,
                        true),

                _ => throw new ArgumentOutOfRangeException(nameof(index))
            };
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new FaceStrategy_Param(), "Face Strategy", "S", "Face Strategy", GH_ParamAccess.item);
        }

        protected override sealed IFaceStrategy ApplyDecorators(IFaceStrategy baseStrategy, IGH_DataAccess DA)
        {
            // The wrapping order puts Inhibitor innermost, then Attributor, then Conditional
            // outermost. Positions 0 to 2 use the same numbering as the switch in CreateParameter.
            var strategy = baseStrategy;

            if (TryGetParamItem<GH_Boolean, bool>(DA, 2, out var inhibit))
                strategy = inhibit ? new Inhibitor(strategy) : strategy;

            if (TryGetParamList<GH_Attribute, STUDIO.Core.DataStructures.Attributes.ObjectAttribute>(DA, 1, out var attributes))
                strategy = new Attributor(strategy, attributes);

            if (TryGetParamItem<GH_Condition<Face2d>, ICondition<Face2d>>(DA, 0,
                    out var condition))
                strategy = new Conditional(strategy, condition);

            return strategy;
        }
    }
}
