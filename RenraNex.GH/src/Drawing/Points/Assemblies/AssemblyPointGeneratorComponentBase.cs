/*
 * Serves as the base for components that produce assembly point generators. A subclass builds the
 * base generator from its own inputs, and this class adds a single optional condition input after
 * them and wraps the result. CreateParameter places that input at BaseInputCount, ApplyDecorators
 * reads it back, and CreateGoo packages the final generator for the one output registered here.
 */
using System;
using Grasshopper.Kernel;
using Rhino.PlugIns;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Params;
using RenraNex.Assemblies;
using RenraNex.GH.Base;
using RenraNex.Members;

namespace RenraNex.GH.Drawing.Points.Assemblies
{
    public abstract class AssemblyPointGeneratorComponentBase : DecoratedComponentBase<IPointGenerator<IAssembly>, GH_PointGenerator<IAssembly>>
    {
        /// <summary>
        /// One decorator slot, the condition; CreateParameter throws for any other offset.
        /// </summary>
        protected sealed override int MaxDecoratorCount => 1;
        public AssemblyPointGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname,
            description, category, subcategory)
        {
        }

        protected sealed override GH_PointGenerator<IAssembly> CreateGoo(IPointGenerator<IAssembly> baseObj)
        {
            return new GH_PointGenerator<IAssembly>(baseObj);
        }
        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            IGH_Param param;
            // Only an offset of 0 past the subclass's inputs is valid: with BaseInputCount 1,
            // index 1 is the condition and index 2 throws.
            switch (index - BaseInputCount)
            {
                case 0: param = SetupParm(new Condition_Param<IAssembly>(), "Condition", "C", "Condition to filter which assemblies are included", GH_ParamAccess.item, true); break;
                default: throw new ArgumentOutOfRangeException("index");
            }

            return param;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param<IAssembly>(), "Point Generator", "G", "Point Generator", GH_ParamAccess.item);
        }

        protected sealed override IPointGenerator<IAssembly> ApplyDecorators(IPointGenerator<IAssembly> baseObj, IGH_DataAccess DA)
        {
            IPointGenerator<IAssembly> pointGenerator = baseObj;
            // Decorator offset 0 is the condition from CreateParameter; when it is unread or null,
            // the base generator is returned unwrapped.
            if (TryGetParamItem<GH_Condition<IAssembly>, ICondition<IAssembly>>(DA, 0, out var condition) && condition != null)
            {
                pointGenerator = new Conditional<IAssembly>(pointGenerator, condition);
            }

            return pointGenerator;
        }
    }
}
