/*
 * Typed shortcuts over ParamAccess that read Revit inputs by key: a single document, a single
 * element, or a list of elements. Each pairs the Grasshopper goo wrapper with the Revit type it
 * carries.
 */
using STUDIO.GH.Components.Keyed;
using Autodesk.Revit.DB;
using RenraNex.Revit.GH.Params;
using STUDIO.GH.Components.Keyed.Accessors;

namespace RenraNex.Revit.GH.Components.Base
{
  public static class RevitParamAccessExtensions
  {
    public static GooItemAccessor<GH_RevitDocument, Document> RevitDoc(this ParamAccess context, string key)
        => context.Item<GH_RevitDocument, Document>(key);

    public static GooItemAccessor<GH_Element, Element> Element(this ParamAccess context, string key)
        => context.Item<GH_Element, Element>(key);

    public static GooListAccessor<GH_Element, Element> ElementList(this ParamAccess context, string key)
        => context.List<GH_Element, Element>(key);
  }
}
