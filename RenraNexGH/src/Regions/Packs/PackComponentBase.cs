/*
 * Shared base for pack components. Subclasses register their own base inputs and build the core
 * IPack, while this class appends up to six decorator inputs and wraps the core pack once for each
 * input that is supplied. CreateParameter maps a parameter index past the subclass's
 * BaseInputCount to one of six decorator slots, and ApplyDecorators reads those same slots in
 * order, so the two must stay aligned. The output is a single Pack item.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies.Edge;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Strategies.Packs;
using RenraNex.Regions.Strategies.Packs.Decorators;
using RenraNexGH.Base;

namespace RenraNexGH.Regions.Packs
{
    public abstract class PackComponentBase : DecoratedComponentBase<IPack, GH_Pack>
    {
        /// <summary>
        /// Six matches the six slots in CreateParameter and ApplyDecorators; the value is sealed so
        /// subclasses cannot change it.
        /// </summary>
        protected override sealed int MaxDecoratorCount => 6;
        public PackComponentBase(string name, string nickname, string description, string category, string subcategory)
            : base(name, nickname, description, category, subcategory) {}

        protected sealed override GH_Pack CreateGoo(IPack baseObj) => new GH_Pack(baseObj);

        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Decorator slots sit after the base inputs. With BaseInputCount 2, parameter index 2
            // is slot 0 (side A) and index 7 is slot 5 (faces). An index below BaseInputCount, or
            // past slot 5, falls through to the exception.
            int idx = index - BaseInputCount;
            switch (idx)
            {
                case 0: return SetupParm(new EdgeStrategy_Param(), "Edge Strategy A", "A", "Edge Strategy for side A edges", GH_ParamAccess.item, true);
                case 1: return SetupParm(new EdgeStrategy_Param(), "Edge Strategy B", "B", "Edge Strategy for side B edges", GH_ParamAccess.item, true);
                case 2: return SetupParm(new EdgeStrategy_Param(), "Edge Strategy A Twin", "AT", "Edge Strategy for side A twin edges", GH_ParamAccess.item, true);
                case 3: return SetupParm(new EdgeStrategy_Param(), "Edge Strategy B Twin", "BT", "Edge Strategy for side B twin edges", GH_ParamAccess.item, true);
                case 4: return SetupParm(new EdgeStrategy_Param(), "Edge Strategy Ends", "E", "Edge Strategy for end edges", GH_ParamAccess.item, true);
                // Only the face slot takes a list; the five edge slots each take a single item.
                case 5: return SetupParm(new FaceStrategy_Param(), "Face Strategies", "F", "Face Strategies for pack face", GH_ParamAccess.list, true);
            }
            throw new ArgumentOutOfRangeException("index");
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Pack_Param(), "Pack", "P", "Pack", GH_ParamAccess.item);
        }
        protected sealed override IPack ApplyDecorators(IPack basePack, IGH_DataAccess DA)
        {
            // Each supplied slot wraps the current pack, so later slots end up outermost. With A
            // and Ends supplied, the result is EndsMember(SideAMember(base, a), e). FaceDecorator,
            // when present, is always the outermost layer.
            IPack pack = basePack;
            if (TryGetParamItem<GH_EdgeStrategy, IEdgeStrategy>(DA, 0, out IEdgeStrategy a))
                pack = new SideAMember(pack, a);
            if (TryGetParamItem<GH_EdgeStrategy, IEdgeStrategy>(DA, 1, out IEdgeStrategy b))
                pack = new SideBMember(pack, b);
            if (TryGetParamItem<GH_EdgeStrategy, IEdgeStrategy>(DA, 2, out IEdgeStrategy c))
                pack = new SideATwinMember(pack, c);
            if (TryGetParamItem<GH_EdgeStrategy, IEdgeStrategy>(DA, 3, out IEdgeStrategy d))
                pack = new SideBTwinMember(pack, d);
            if (TryGetParamItem<GH_EdgeStrategy, IEdgeStrategy>(DA, 4, out IEdgeStrategy e))
                pack = new EndsMember(pack, e);
            if (TryGetParamList<GH_FaceStrategy, IFaceStrategy>(DA, 5, out List<IFaceStrategy> fac))
                pack = new FaceDecorator(pack, fac);
            return pack;
        }
    }
}
