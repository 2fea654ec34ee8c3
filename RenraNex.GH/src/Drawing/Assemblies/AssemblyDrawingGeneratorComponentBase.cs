/*
 * Shared base for components that output an assembly drawing generator. A subclass registers its
 * own inputs, reports their count in BaseInputCount and builds the base generator in CreateBase.
 * This class adds up to two optional decorator inputs after those, a style override and a
 * condition, and ApplyDecorators wraps the base generator with whichever of them is given. The
 * output is wrapped in GH_DrawingGenerator<IAssembly>.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using STUDIO.GH.Wrappers;
using RenraNex.Assemblies;
using RenraNex.GH.Base;

namespace RenraNex.GH.Drawing.Assemblies
{
  public abstract class AssemblyDrawingGeneratorComponentBase : DecoratedComponentBase<IDrawingGenerator<IAssembly>,
    GH_DrawingGenerator<IAssembly>>
  {
    /// <summary>
    /// Sealed at two because CreateParameter below can only build the style and condition
    /// parameters.
    /// </summary>
    protected sealed override int MaxDecoratorCount => 2;

    public AssemblyDrawingGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description,
      category, subcategory)
    {
    }

    protected sealed override GH_DrawingGenerator<IAssembly> CreateGoo(IDrawingGenerator<IAssembly> baseObj)
    {
      return new GH_DrawingGenerator<IAssembly>(baseObj);
    }

    public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
    {
      // Converts an absolute input index to a decorator slot; with BaseInputCount 3, index 3 gives
      // slot 0 (Style) and index 4 gives slot 1 (Condition).
      var parmIndex = index - BaseInputCount;
      IGH_Param param;
      switch (parmIndex)
      {
        case 0:
          param = SetupParm(new ElementStyle_Param(), $"Style", $"S", $"Element style override", GH_ParamAccess.item, true);
          break;
        case 1:
          param = SetupParm(new Condition_Param<IAssembly>(), $"Condition", $"C", $"Condition to filter which assemblies are drawn", GH_ParamAccess.item, true);
          break;
        default:
          // Any slot outside 0 and 1, including an index inside the base inputs, throws.
          throw new ArgumentOutOfRangeException("index");
      }
      
      return param;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new DrawingGenerator_Param<IAssembly>(), $"Drawing Generator", $"G", $"Drawing Generator",
        GH_ParamAccess.item);
    }

    protected sealed override IDrawingGenerator<IAssembly> ApplyDecorators(IDrawingGenerator<IAssembly> baseObj,
      IGH_DataAccess DA)
    {
      var newObj = baseObj;
      // Slot numbers 0 and 1 here line up with the cases in CreateParameter.
      if (TryGetParamItem<GH_ElementStyle, ElementStyle>(DA, 0, out var style))
      {
        if (style != null)
        {
          newObj = new StyleProvider<IAssembly>(newObj, style);
        }
      }

      // The condition is applied after the style, so when both are present the Conditional wraps
      // the StyleProvider and is the outermost generator.
      if (TryGetParamItem<GH_Condition<IAssembly>, ICondition<IAssembly>>(DA, 1, out var condition))
      {
        if (condition != null)
        {
          newObj = new Conditional<IAssembly>(newObj, condition);
        }
      }

      return newObj;
    }
  }
}
