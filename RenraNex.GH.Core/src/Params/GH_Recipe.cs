/*
 * Wraps a Recipe as a Grasshopper asset value, valid only while a recipe is held; Duplicate passes
 * the same recipe to a new wrapper.
 */
using RenraNex.Regions;

namespace RenraNex.GH.Core.Params
{
    public class GH_Recipe : GH_AssetBase<Recipe>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Recipe";

        public override string TypeDescription => "RenraNex Recipe";

        public GH_Recipe()
        {
        }

        public GH_Recipe(Recipe recipe)
        {
            Value = recipe;
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() => new GH_Recipe(Value);

        public override bool CastFrom(object source)
        {
            // Null is refused before the GH_AssetBase conversion runs.
            if (source == null)
            {
                return false;
            }

            return base.CastFrom(source);
        }
    }
}
