/*
 * Wraps a Recipe for Grasshopper and lets a text value that holds a Guid select a recipe
 * registered in the shared TypeLibrary.
 */
using System;
using Grasshopper.Kernel.Types;
using RenraNex.Projects;
using RenraNex.Regions;

namespace RenraNexGH.Params
{
  public class GH_Recipe : GH_RenraNexObjectGoo<Recipe>
  {
    public override bool IsValid => Value != null;

    public override string TypeName => "Recipe";
    
    public override string TypeDescription => "RenraNex Recipe";
    
    public GH_Recipe() {}

    public GH_Recipe(Recipe recipe)
    {
      Value = recipe;
    }

    /// <summary>
    /// The new wrapper shares the same Recipe instance; no copy is made.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
      return new GH_Recipe(Value);
    }

    /// <summary>
    /// Text must parse as a Guid and match a registered recipe. The stored value is the library's
    /// entry under recipe.Id. All other sources return false.
    /// </summary>
    public override bool CastFrom(object source)
    {
      if (source == null)
        return false;

      if (source is GH_String str)
      {
        if (Guid.TryParse(str.Value, out var id) &&
            TypeLibrary.Instance.Recipes.TryGet(id, out var recipe))
        {
          Value = TypeLibrary.Instance.Recipes[recipe.Id];
          return true;
        }
      }
      
      return false;
    }
  }
}
