/*
 * Shared base for edge strategy components. Subclasses build an IEdgeStrategy from their own
 * leading inputs. This class appends up to two decorator inputs after them, wraps the base
 * strategy in the matching decorators, and boxes the result in a GH_EdgeStrategy for the single
 * output. CreateParameter finds a decorator slot by subtracting the subclass's BaseInputCount from
 * the parameter index, so each subclass has to report exactly how many inputs it registers.
 */
using Grasshopper.Kernel;
using System;
using STUDIO.GH.Params;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.DataStructures.Attributes;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using STUDIO.GH;
using RenraNex.GH.Base;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Edge;
using RenraNex.Regions.Strategies.Edge.Decorators;
using STUDIO.Core.Conditions;

namespace RenraNex.GH.Regions.Edge
{
    public abstract class EdgeStrategyComponentBase
        : DecoratedComponentBase<
            IEdgeStrategy,
            GH_EdgeStrategy>
    {
        /// <summary>
        /// There are two decorator slots: 0 is the edge condition and 1 is the attribute list.
        /// CreateParameter throws for any other slot.
        /// </summary>
        protected sealed override int MaxDecoratorCount => 2;

        public EdgeStrategyComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }
        protected sealed override GH_EdgeStrategy CreateGoo(IEdgeStrategy baseObj)
        {
            return new GH_EdgeStrategy(baseObj);
        }

        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Decorator slots follow the subclass inputs. For example, with BaseInputCount 1,
            // parameter index 2 gives slot 1, the attribute list.
            var decoratorIndex = index - BaseInputCount;

            switch (decoratorIndex)
            {
                case 0:
                    return SetupParm(
                        new Condition_Param<HalfEdge2d>(),
                        "Condition",
                        "C",
                        "Condition to filter which edges to operate on",
                        GH_ParamAccess.item);

                case 1:
                    return SetupParm(
                        new Attribute_Param(),
                        "Attributes",
                        "A",
                        "Attributes to be added to all edges the strategy applies to",
                        GH_ParamAccess.list);


                default:
                    throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new EdgeStrategy_Param(), "Edge Strategy", "S", "Edge Strategy", GH_ParamAccess.item);
        }

        /// <summary>
        /// Attributes are wrapped first and the condition last, so Conditional is the outermost
        /// layer around Attributor. When an input is absent, its wrapper is skipped and the
        /// strategy passes through unchanged.
        /// </summary>
        protected sealed override IEdgeStrategy ApplyDecorators(IEdgeStrategy baseStrategy, IGH_DataAccess DA)
        {
            IEdgeStrategy ret = baseStrategy;


            if (TryGetParamList<GH_Attribute, ObjectAttribute>(DA, 1, out var attributes))
            {
                ret = new Attributor(ret, attributes);
            }


            if (TryGetParamItem<GH_Condition<HalfEdge2d>, ICondition<HalfEdge2d>>(DA, 0, out var edgeCondition))
            {
                ret = new Conditional(ret, edgeCondition);
            }

            return ret;
        }
    }
}
