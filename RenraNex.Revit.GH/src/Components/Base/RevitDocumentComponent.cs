/*
 * Base for components that need a Revit document. It registers a hidden optional document input
 * before any subclass inputs. At solve time it takes that input, or else the active document, and
 * hands it to SolveDerived, which runs only when a document was found.
 */
using Autodesk.Revit.DB;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Specs;
using STUDIO.GH.Components.Keyed.Mappings;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.GH.Utilities;

namespace RenraNex.Revit.GH.Components.Base
{
  public abstract class RevitDocumentComponent : KeyedComponent
  {
    /// <summary>
    /// This is the key the document input is registered under and read back by in SolveInstance, so
    /// both sides must use the same value.
    /// </summary>
    protected string DocumentKey => "Base_Document";

    public RevitDocumentComponent(string name, string nickname, string description, string category, string subcategory)
        : base(name, nickname, description, category, subcategory)
    { }

    protected virtual void RegisterDerivedInputParams(ParamRegistry registry)
    {
    }

    /// <summary>
    /// Sealed here so the document input is registered first in every subclass, followed by
    /// whatever RegisterDerivedInputParams adds.
    /// </summary>
    protected sealed override void RegisterInputSpecs(ParamRegistry registry)
    {
      registry
          .AddRevitDoc("Document", "DOC", "Optional Revit Document. By default the active document is used.")
          .WithKey(DocumentKey)
          .Optional()
          .Hidden();

      RegisterDerivedInputParams(registry);
    }

    protected override void SolveInstance(ParamAccess access)
    {
      if (!access.RevitDoc(DocumentKey).TryGet(out var doc))
        doc = RevitDocProvider.TryGetActiveDocument();

      // Reached when no document is wired and no active one is returned; the component stops with
      // a warning and SolveDerived is not called.
      if (doc is null)
      {
        AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Warning, "No active Revit document (are you running inside Revit?)");
        return;
      }

      SolveDerived(access, doc);
    }

    protected abstract void SolveDerived(ParamAccess access, Document doc);
  }
}
