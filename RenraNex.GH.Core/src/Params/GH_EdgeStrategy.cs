/*
 * Goo for edge strategies that can cross to and from the general region-strategy wrapper. An
 * incoming region strategy is accepted only when the strategy it holds is an edge strategy.
 * Everything else goes to the base class casts.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Connections;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Regions.Strategies.Edge;
using RenraNex.Structures;
using STUDIO.Core.DataStructures;

namespace RenraNex.GH.Core.Params
{
    public class GH_EdgeStrategy : GH_RenraNexObjectGoo<IEdgeStrategy>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Edge Strategy";

        public override string TypeDescription => "Edge Strategy";

        public GH_EdgeStrategy() { }
        public GH_EdgeStrategy(IEdgeStrategy edgeStrategy) { Value = edgeStrategy; }
        public override IGH_Goo Duplicate()
        {
            return new GH_EdgeStrategy(Value);
        }

        public override bool CastFrom(object source)
        {
            if (source == null) return false;

            if (source is GH_RegionStrategy gh_regionStrategy && gh_regionStrategy.Value is IEdgeStrategy rs)
            {
                Value = rs;
                return true;
            }

            return base.CastFrom(source);
        }

        public override bool CastTo<Q>(ref Q target)
        {
            // The exact-type test means a request for a base or interface type of
            // GH_RegionStrategy skips this branch and goes to the base cast.
            if (typeof(Q) == typeof(GH_RegionStrategy))
            {
                target = (Q)(object)new GH_RegionStrategy(Value);
                return true;
            }

            return base.CastTo<Q>(ref target);
        }
    }
}
