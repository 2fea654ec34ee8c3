/*
 * Shared base for components that output a connection drawing generator. A subclass registers its
 * own inputs, gives their count in BaseInputCount and builds the base generator in CreateBase;
 * this class adds up to two optional decorator inputs after them, a style override and a
 * condition. ApplyDecorators wraps the base generator with each decorator that has a non-null
 * value, and CreateGoo wraps the result for output.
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
using RenraNex.Connections;
using RenraNex.GH.Base;

namespace RenraNex.GH.Drawing.Connections
{
  public abstract class ConnectionDrawingGeneratorComponentBase : DecoratedComponentBase<IDrawingGenerator<Connection>,
    GH_DrawingGenerator<Connection>>
  {
    /// <summary>
    /// Sealed at two, matching the two cases CreateParameter can build.
    /// </summary>
    protected sealed override int MaxDecoratorCount => 2;

    public ConnectionDrawingGeneratorComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description,
      category, subcategory)
    {
    }

    protected sealed override GH_DrawingGenerator<Connection> CreateGoo(IDrawingGenerator<Connection> baseObj)
    {
      return new GH_DrawingGenerator<Connection>(baseObj);
    }

    public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
    {
      // Maps the absolute input index to a decorator slot; with BaseInputCount 1, index 1 is Style
      // and index 2 is Condition.
      var parmIndex = index - BaseInputCount;
      IGH_Param param;
      switch (parmIndex)
      {
        case 0:
          param = SetupParm(new ElementStyle_Param(), $"Style", $"S", $"Element style override", GH_ParamAccess.item, true);
          break;
        case 1:
          param = SetupParm(new Condition_Param<Connection>(), $"Condition", $"C", $"Condition to filter which connections are drawn", GH_ParamAccess.item, true);
          break;
        default:
          // Slots other than 0 and 1 throw, including indices that fall among the subclass's own
          // inputs.
          throw new ArgumentOutOfRangeException("index");
      }
      
      return param;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new DrawingGenerator_Param<Connection>(), $"Drawing Generator", $"G", $"Drawing Generator",
        GH_ParamAccess.item);
    }

    protected sealed override IDrawingGenerator<Connection> ApplyDecorators(IDrawingGenerator<Connection> baseObj,
      IGH_DataAccess DA)
    {
      var newObj = baseObj;
      // Style goes on first as a StyleProvider; a null style is skipped and the generator is left
      // as it is.
      if (TryGetParamItem<GH_ElementStyle, ElementStyle>(DA, 0, out var style))
      {
        if (style != null)
        {
          newObj = new StyleProvider<Connection>(newObj, style);
        }
      }

      // The Conditional is applied last, so it wraps any StyleProvider added above and decides
      // which connections reach it.
      if (TryGetParamItem<GH_Condition<Connection>, ICondition<Connection>>(DA, 1, out var condition))
      {
        if (condition != null)
        {
          newObj = new Conditional<Connection>(newObj, condition);
        }
      }

      return newObj;
    }
  }
}
