/*
 * Shared base for components that produce assembly drawing generators. A subclass builds the
 * undecorated generator, and this class adds up to two decorator inputs, a style override and a
 * condition, placed after the subclass's own inputs. CreateParameter maps each decorator slot by
 * its offset from BaseInputCount. ApplyDecorators wraps the base generator in the matching layers,
 * and CreateGoo wraps a generator in GH_DrawingGenerator for the single Drawing Generator output.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Drawings;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNexGH.Base;


namespace RenraNexGH.Drawing.Assemblies
{
    public abstract class AssemblyDrawingGeneratorComponentBase
        : DecoratedComponentBase<IDrawingGenerator<IAssembly>, GH_DrawingGenerator<IAssembly>>
    {
        protected sealed override int MaxDecoratorCount => 2;
        public AssemblyDrawingGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory) 
            : base(name, nickname, description, category, subcategory)
        {
        }

        protected sealed override GH_DrawingGenerator<IAssembly> CreateGoo(IDrawingGenerator<IAssembly> baseObj)
        {
            return new GH_DrawingGenerator<IAssembly>(baseObj);
        }

        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Decorator slots sit right after the subclass inputs. With BaseInputCount 3, index 3
            // yields the Style input and index 4 the Condition input, and any other offset throws.
            int i = index - BaseInputCount;

            switch (i)
            {
                case 0:
                    return SetupParm(new STUDIO.GH.Drawings.ElementStyle_Param(), "Style", "S", "Element style override", GH_ParamAccess.item, true);

                case 1:
                    return SetupParm(new Condition_Param<IAssembly>(), "Condition", "C", "Condition to filter which assemblies are drawn", GH_ParamAccess.item, true);

                default:
                    throw new ArgumentOutOfRangeException("index");
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DrawingGenerator_Param<IAssembly>(), "Drawing Generator", "G", "Drawing Generator", GH_ParamAccess.item);
        }


        protected sealed override IDrawingGenerator<IAssembly> ApplyDecorators(IDrawingGenerator<IAssembly> baseObj, IGH_DataAccess DA)
        {
            // The style wrapper is applied first and the condition wrapper second, so when both
            // are given the Conditional is the outermost layer around the StyleProvider. A missing
            // or null item leaves that layer out, and with neither the base generator is returned
            // unchanged.
            var value = baseObj;

            if (TryGetParamItem<STUDIO.GH.Drawings.GH_ElementStyle, STUDIO.Core.Drawings.Style.ElementStyle>(DA, 0, out STUDIO.Core.Drawings.Style.ElementStyle style))
            {
                if (style != null)
                {
                    value = new STUDIO.Core.Drawings.Generators.StyleProvider<IAssembly>(value, style);
                }
            }

            if (TryGetParamItem<GH_Condition<IAssembly>, STUDIO.Core.Conditions.ICondition<IAssembly>>(DA, 1, out STUDIO.Core.Conditions.ICondition<IAssembly> condition))
            {
                if (condition != null)
                {
                    value = new STUDIO.Core.Drawings.Generators.Conditional<IAssembly>(value, condition);
                }
            }

            return value;
        }

    }
}
