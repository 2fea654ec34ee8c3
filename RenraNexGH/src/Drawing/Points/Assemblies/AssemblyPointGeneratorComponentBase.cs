/*
 * Shared base for components that output assembly point generators. Subclasses register their own
 * inputs and build the base generator; this class adds one optional condition input after them. On
 * solve, it wraps the generator in a Conditional when that input holds a non-null condition, then
 * packs the result as goo.
 */
using Grasshopper.Kernel;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings.Generators.Points;
using RenraNexGH.Base;
using System;

namespace RenraNexGH.Drawing.Points.Assemblies
{
    public abstract class AssemblyPointGeneratorComponentBase
       : DecoratedComponentBase<IPointGenerator<IAssembly>, GH_PointGenerator<IAssembly>>
    {
        /// <summary>
        /// One decorator slot: the condition handled in CreateParameter and ApplyDecorators.
        /// </summary>
        protected sealed override int MaxDecoratorCount => 1;

        public AssemblyPointGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory)
          : base(name, nickname, description, category, subcategory)
        { }

        protected sealed override GH_PointGenerator<IAssembly> CreateGoo(IPointGenerator<IAssembly> baseObj)
            => new(baseObj);

        /// <summary>
        /// The index is offset by BaseInputCount because the condition input sits after the
        /// subclass inputs. For BaseInputCount 1, index 1 gives offset 0 and the condition
        /// parameter; any other offset throws.
        /// </summary>
        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            IGH_Param param;
            switch (index - BaseInputCount)
            {
                case 0:
                    param = SetupParm(new Condition_Param<IAssembly>(),
                        "Condition", "C", "Condition to filter which assemblies are included", GH_ParamAccess.item, true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("index");
            }
            return param;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param<IAssembly>(), "Point Generator", "G", "Point Generator", GH_ParamAccess.item);
        }

        /// <summary>
        /// Slot 0 matches the single case in CreateParameter. With no condition, or a null one, the
        /// base generator is returned as is.
        /// </summary>
        protected sealed override IPointGenerator<IAssembly> ApplyDecorators(IPointGenerator<IAssembly> baseObj,
            IGH_DataAccess DA)
        {
            IPointGenerator<IAssembly> decorated = baseObj;

            if (TryGetParamItem<GH_Condition<IAssembly>, ICondition<IAssembly>>(DA, 0, out ICondition<IAssembly>? condition)
                && condition is not null)
            {
                decorated = new Conditional<IAssembly>(decorated, condition);
            }

            return decorated;
        }
    }
}
