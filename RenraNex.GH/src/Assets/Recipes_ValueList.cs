/*
 * Exposes the available recipe assets as a Grasshopper value list. Listing is done by
 * AssetValueListBase for Recipe; this class sets only identity, names and its place in the
 * 00_Params ribbon.
 */
using Grasshopper.Kernel;
using RenraNex.Regions;
using System;

namespace RenraNex.GH.Assets
{
    public class Recipes_ValueList : AssetValueListBase<Recipe>
    {
        public override Guid ComponentGuid => new Guid("40f4f934-91aa-471f-ab48-9c70b40e9243");

        public override string Name => "Recipes";

        public override string NickName => "Recipes";

        public override string Description => "Available RenraNex Recipes";

        public override string Category => "RenraNex";

        public override string SubCategory => "00_Params";

        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
