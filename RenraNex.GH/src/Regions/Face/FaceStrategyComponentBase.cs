/*
 * Shared base for face strategy components, matching the edge version but with a third decorator.
 * Subclasses build an IFaceStrategy from their leading inputs. This class appends condition,
 * attribute and inhibit inputs, wraps the strategy in the matching decorators, and outputs it as a
 * GH_FaceStrategy. Decorator slots are found by subtracting BaseInputCount from the parameter
 * index, so each subclass must report the exact number of inputs it registers, or the decorator
 * inputs shift.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System;
using STUDIO.GH.Params;
using STUDIO.Core.Geometry.Subdivision;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using STUDIO.Core.DataStructures.Attributes;
using RenraNex.GH.Base;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Strategies.Face.Decorators;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Regions.Utility;

namespace RenraNex.GH.Regions.Face
{
    public abstract class FaceStrategyComponentBase :
        DecoratedComponentBase<
            IFaceStrategy,
            GH_FaceStrategy>
    {
        /// <summary>
        /// There are three decorator slots: 0 is the condition, 1 the attributes and 2 inhibit. For
        /// example, with BaseInputCount 3, parameter indices 3, 4 and 5 map to them.
        /// </summary>
        protected sealed override int MaxDecoratorCount => 3;

        public FaceStrategyComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        protected sealed override GH_FaceStrategy CreateGoo(IFaceStrategy baseObj)
        {
            return new GH_FaceStrategy(baseObj);
        }

        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            var decoratorIndex = index - BaseInputCount;

            switch (decoratorIndex)
            {
                case 0:
                    return SetupParm(
                        new Condition_Param<Face2d>(),
                        "Condition",
                        "C",
                        "Condition to filter which faces to operate on",
                        GH_ParamAccess.item);
                case 1:
                    return SetupParm(
                        new Attribute_Param(),
                        "Attributes",
                        "A",
                        "Attributes to be added to all faces the strategy applies to",
                        GH_ParamAccess.list);

                case 2:
                    return SetupParm(
                        new Param_Boolean(),
                        "Inhibit",
                        "I",
                        "If true, this face will be inhibited for subsequent strategies",
                        GH_ParamAccess.item);
                default:
                    throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { 
            pManager.AddParameter(new FaceStrategy_Param(), "Face Strategy", "S", "Face Strategy", GH_ParamAccess.item);
        }

        /// <summary>
        /// Layers are built inside out: Inhibitor is innermost, then Attributor, then Conditional
        /// outermost. The condition therefore wraps both the attributes and the inhibit behaviour.
        /// </summary>
        protected sealed override IFaceStrategy ApplyDecorators(IFaceStrategy baseStrategy, IGH_DataAccess DA)
        {
            IFaceStrategy ret = baseStrategy;


            // Inhibitor is added only when the value is true. A false value, or no value at all,
            // leaves the strategy as it is.
            if (TryGetParamItem<GH_Boolean, bool>(DA, 2, out var inhibit))
            {
                ret = !inhibit ? ret : new Inhibitor(ret);
            }

            if (TryGetParamList<GH_Attribute, ObjectAttribute>(DA, 1, out var attributes))
            {
                ret = new Attributor(ret, attributes);
            }


            if (TryGetParamItem<GH_Condition<Face2d>, ICondition<Face2d>>(DA, 0, out var faceCondition))
            {
                ret = new Conditional(ret, faceCondition);
            }

            return ret;
        }
    }
}
