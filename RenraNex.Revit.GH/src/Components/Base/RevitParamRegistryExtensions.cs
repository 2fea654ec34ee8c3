/*
 * Registry shortcuts that add a Revit document or Revit element input by name, nickname and
 * description. They return the builder so callers can chain WithKey, Optional and similar
 * settings.
 */
using Autodesk.Revit.DB;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Specs;
using RenraNex.Revit.GH.Params;

namespace RenraNex.Revit.GH.Components.Base
{
  public static class RevitParamRegistryExtensions
  {
    public static ParamBuilder<RevitDocument_Param> AddRevitDoc(this ParamRegistry registry, string name, string nickName, string description)
        => registry.Add<RevitDocument_Param>(name, nickName, description);

    public static ParamBuilder<Element_Param> AddElement(this ParamRegistry registry, string name, string nickName, string description)
        => registry.Add<Element_Param>(name, nickName, description);
  }
}
