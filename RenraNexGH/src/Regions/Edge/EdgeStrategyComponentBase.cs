/*
 * Shared base for edge-strategy components. It builds the subclass's base IEdgeStrategy and then
 * wraps it in optional decorators. Up to two decorator inputs follow the subclass's BaseInputCount
 * fixed inputs: a half-edge condition and a list of attributes. CreateParameter maps a parameter's
 * position to one of those two slots. ApplyDecorators wraps the base strategy first in an
 * Attributor and then in a Conditional. Each result is wrapped as GH_EdgeStrategy for output.
 */
#region Usings

using System;
using RenraNex.GH.Core.Params;
using RenraNexGH.Base;

// ReSharper disable ArrangeNamespaceBody

#endregion Usings

namespace RenraNexGH.Regions.Edge
{
    public abstract class EdgeStrategyComponentBase : DecoratedComponentBase<RenraNex.Regions.Strategies.Edge.IEdgeStrategy, GH_EdgeStrategy>
    {
        /// <summary>
        /// This count must match the cases in CreateParameter, because a third decorator slot would
        /// fall to the default branch and throw.
        /// </summary>
        protected sealed override int MaxDecoratorCount => 2;

        #region Constructors

        public EdgeStrategyComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        #endregion Constructors

        #region Overrides of ComplexComponentBase

        protected sealed override GH_EdgeStrategy CreateGoo(RenraNex.Regions.Strategies.Edge.IEdgeStrategy baseObj)
        {
            return new GH_EdgeStrategy(baseObj);
        }

        #endregion Overrides of ComplexComponentBase

        #region Overrides of FlexiblePrototypeComponent

        public sealed override Grasshopper.Kernel.IGH_Param CreateParameter(Grasshopper.Kernel.GH_ParameterSide side, int index)
        {
            // Decorator slots are numbered from the end of the subclass's fixed inputs. For
            // example, MemberOnEdge has BaseInputCount 2, so index 2 gives slot 0 (Condition) and
            // index 3 gives slot 1 (Attributes).
            int decoratorIndex = index - BaseInputCount;

            switch(decoratorIndex)
            {
                case 0:
                    return SetupParm(new RenraNex.GH.Core.Params.Condition_Param<STUDIO.Core.Geometry.Subdivision.HalfEdge2d>(), "Condition", "C", "Condition to filter which edges to operate on", Grasshopper.Kernel.GH_ParamAccess.item, true);

                case 1:
                    return SetupParm(new RenraNex.GH.Core.Params.Attribute_Param(), "Attributes", "A", "Attributes to be added to all edges the strategy applies to", Grasshopper.Kernel.GH_ParamAccess.list, true);

                default:
                    // Any index before the first decorator slot or after the second is rejected.
                    throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.EdgeStrategy_Param(), "Edge Strategy", "S", "Edge Strategy", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        #endregion Overrides of FlexiblePrototypeComponent

        #region Overrides of ComplexComponentBase

        protected sealed override RenraNex.Regions.Strategies.Edge.IEdgeStrategy ApplyDecorators(RenraNex.Regions.Strategies.Edge.IEdgeStrategy baseStrategy, Grasshopper.Kernel.IGH_DataAccess DA)
        {
            RenraNex.Regions.Strategies.Edge.IEdgeStrategy _strategy = baseStrategy;

            // Decorator slots 0 and 1 are read here, matching CreateParameter; attributes are
            // wrapped first, so the Attributor sits directly around the base strategy.
            if (this.TryGetParamList<RenraNex.GH.Core.Params.GH_Attribute, STUDIO.Core.DataStructures.Attributes.ObjectAttribute>(DA, 1, out System.Collections.Generic.List<STUDIO.Core.DataStructures.Attributes.ObjectAttribute> attribs))
            {
                _strategy = new RenraNex.Regions.Strategies.Edge.Decorators.Attributor(_strategy, attribs);
            }

            // The condition is applied last, so Conditional is the outermost wrapper when both
            // decorators are present.
            if (this.TryGetParamItem<RenraNex.GH.Core.Params.GH_Condition<STUDIO.Core.Geometry.Subdivision.HalfEdge2d>, STUDIO.Core.Conditions.ICondition<STUDIO.Core.Geometry.Subdivision.HalfEdge2d>>(DA, 0, out STUDIO.Core.Conditions.ICondition<STUDIO.Core.Geometry.Subdivision.HalfEdge2d> condition))
            {
                _strategy = new RenraNex.Regions.Strategies.Edge.Decorators.Conditional(_strategy, condition);
            }

            // If neither decorator input supplies data, the base strategy is returned without
            // wrappers.
            return _strategy;
        }

        #endregion Overrides of ComplexComponentBase
    }
}
