/*
 * Grasshopper component that builds a converter yielding string values, configured by one text
 * input that names the parameter to read. That name is passed to ParameterStringConverter, and
 * each result is wrapped as GH_String.
 */
using Autodesk.Revit.DB;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Accessors;
using RenraNex.GH.Core.Resources;
using RenraNex.Revit.GH.Components.Base;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.Interop.FromRevit;
using System;

namespace RenraNex.Revit.GH.Components.FromRevit
{
  /// <summary>
  /// Gets a string parameter from a Revit element.
  /// </summary>
  public sealed class ParameterStringConverter_Component : ConverterComponent<string>
  {
    public override Guid ComponentGuid => new Guid("9a9d1a83-7c89-4cb5-a13d-4c9b7c7e4d2a");
    public override GH_Exposure Exposure => GH_Exposure.secondary;

    public ParameterStringConverter_Component() : base(
        name: "Parameter String",
        nickname: "ParamStr",
        description: "Read a string parameter from a Revit element",
        category: "RenraNex.Revit",
        subcategory: "Converters")
    {
    }

    protected override void RegisterConverterInputParams(ParamRegistry registry)
    {
      // The input name "Parameter Name" is the key CreateTypedConverter reads with access.Text, so
      // the two strings must stay in step.
      registry.AddText("Parameter Name", "P", "Name of the string parameter to read");
    }

    protected override IConverter<string> CreateTypedConverter(ParamAccess access, Document doc)
    {
      var paramName = access.Text("Parameter Name").Get(false);
      // When reading the text input leaves errors on access, null is returned rather than a
      // converter built from a missing name.
      if (access.HasErrors) return null;

      return new ParameterStringConverter(paramName);
    }

    protected override IGH_Goo CreateTypedResultGoo(string result)
    {
      return new GH_String(result);
    }
  }
}
