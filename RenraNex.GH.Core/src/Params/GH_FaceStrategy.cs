/*
 * Goo for face strategies that mirrors the edge-strategy wrapper. A region strategy is accepted
 * only when its value is a face strategy, and a face strategy can be rewrapped as a region
 * strategy for parameters that expect one.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Connections;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Structures;
using STUDIO.Core.DataStructures;

namespace RenraNex.GH.Core.Params
{
    public class GH_FaceStrategy : GH_RenraNexObjectGoo<IFaceStrategy>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Face Strategy";

        public override string TypeDescription => "RenraNex Face Strategy";

        public GH_FaceStrategy() { }
        public GH_FaceStrategy(IFaceStrategy strategy) { Value = strategy; }
        public override IGH_Goo Duplicate()
        {
            return new GH_FaceStrategy(Value);
        }

        public override bool CastFrom(object source)
        {
            // Other sources, including region strategies that hold a different kind of strategy,
            // fall back to the base class cast.
            if (source == null) return false;

            if(source is GH_RegionStrategy gh_regionStrategy && gh_regionStrategy.Value is IFaceStrategy faceStrategy)
            {
                Value = faceStrategy;
                return true;
            }

            return base.CastFrom(source);       
        }

        public override bool CastTo<Q>(ref Q target)
        {
            // Matches only GH_RegionStrategy exactly, so broader target types are left to the base
            // cast.
            if(typeof(Q) == typeof(GH_RegionStrategy))
            {
                target = (Q)(object)new GH_RegionStrategy(Value);
                return true;
            }

            return base.CastTo<Q>(ref target);
        }
    }
}
