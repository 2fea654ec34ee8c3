/*
 * Shared base for pack components. Each subclass registers its own base inputs and builds a core
 * IPack in CreateBase. This class defines up to six decorator inputs that follow those base inputs
 * and creates their parameters on request. ApplyDecorators then wraps the core pack in one
 * decorator for each supplied input, and the result is emitted as GH_Pack goo through the single
 * Pack output.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Base;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies;
using RenraNex.Regions.Strategies.Edge;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Strategies.Packs;
using RenraNex.Regions.Strategies.Packs.Decorators;

namespace RenraNex.GH.Regions.Packs
{
    public abstract class PackComponentBase
        : DecoratedComponentBase<IPack, GH_Pack>
    {
        /// <summary>
        /// Six slots, matching decorator cases 0 to 5 in CreateParameter. It is sealed, so
        /// subclasses cannot change it.
        /// </summary>
        protected sealed override int MaxDecoratorCount => 6;

        public PackComponentBase(
            string name,
            string nickname,
            string description,
            string category,
            string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        /// <summary>
        /// Wraps a finished pack in its Grasshopper goo type for output.
        /// </summary>
        protected sealed override GH_Pack CreateGoo(IPack baseObj) => new GH_Pack(baseObj);

        /// <summary>
        /// Maps a parameter index to a decorator parameter by subtracting the subclass's base input
        /// count. For BoxPack, with two base inputs, index 2 gives decorator 0 (Edge Strategy A)
        /// and index 7 gives decorator 5 (Face Strategies).
        /// </summary>
        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            int decoratorIndex = index - BaseInputCount;
            switch (decoratorIndex)
            {
                case 0:
                    return SetupParm(new EdgeStrategy_Param(), "Edge Strategy A", "A", "Edge Strategy for side A edges", GH_ParamAccess.item, true);
                case 1:
                    return SetupParm(new EdgeStrategy_Param(), "Edge Strategy B", "B", "Edge Strategy for side B edges", GH_ParamAccess.item, true);
                case 2:
                    return SetupParm(new EdgeStrategy_Param(), "Edge Strategy A Twin", "AT", "Edge Strategy for side A twin edges", GH_ParamAccess.item, true);
                case 3:
                    return SetupParm(new EdgeStrategy_Param(), "Edge Strategy B Twin", "BT", "Edge Strategy for side B twin edges", GH_ParamAccess.item, true);
                case 4:
                    return SetupParm(new EdgeStrategy_Param(), "Edge Strategy Ends", "E", "Edge Strategy for end edges", GH_ParamAccess.item, true);
                case 5:
                    // The only list input: face strategies are collected as a list, while the edge
                    // slots take one item each.
                    return SetupParm(new FaceStrategy_Param(), "Face Strategies", "F", "Face Strategies for pack face", GH_ParamAccess.list, true);
                default:
                    // Any index outside the six decorator slots throws, including a base input
                    // index, which gives a negative value.
                    throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Pack_Param(), "Pack", "P", "Pack", GH_ParamAccess.item);
        }

        /// <summary>
        /// Decorators are applied in a fixed order, each wrapping the pack built so far. The face
        /// decorator is therefore outermost when present, and side A is innermost.
        /// </summary>
        protected sealed override IPack ApplyDecorators(IPack basePack, IGH_DataAccess DA)
        {
            IPack workingPack = basePack;

            // Each slot is applied only when TryGetParamItem reports a value. A missing input
            // leaves the pack unchanged.
            if (TryGetParamItem<GH_EdgeStrategy, IEdgeStrategy>(DA, 0, out var sideA)) workingPack = new SideAMember(workingPack, sideA);
            if (TryGetParamItem<GH_EdgeStrategy, IEdgeStrategy>(DA, 1, out var sideB)) workingPack = new SideBMember(workingPack, sideB);
            if (TryGetParamItem<GH_EdgeStrategy, IEdgeStrategy>(DA, 2, out var sideAT)) workingPack = new SideATwinMember(workingPack, sideAT);
            if (TryGetParamItem<GH_EdgeStrategy, IEdgeStrategy>(DA, 3, out var sideBT)) workingPack = new SideBTwinMember(workingPack, sideBT);
            if (TryGetParamItem<GH_EdgeStrategy, IEdgeStrategy>(DA, 4, out var ends)) workingPack = new EndsMember(workingPack, ends);
            // Face strategies come from a list input, so they are read with TryGetParamList and
            // passed on as one collection.
            if (TryGetParamList<GH_FaceStrategy, IFaceStrategy>(DA, 5, out var faces)) workingPack = new FaceDecorator(workingPack, faces);

            // If no decorator inputs are supplied, the base pack is returned as it is.
            return workingPack;
        }
    }
}
