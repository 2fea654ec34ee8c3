/*
 * Offers the available recipes as a Grasshopper value list. The generic asset list base, typed on
 * Recipe, supplies the entries; this class only sets identity, labels and placement.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using RenraNex;
using RenraNex.GH.Core.Params;
using RenraNex.Regions;
using System;

namespace RenraNexGH.Assets
{
    public class Recipes_ValueList : AssetValueListBase<Recipe>
    {
        /// <summary>
        /// Saved definitions refer to this list by its GUID, so it must stay fixed once files use
        /// it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("40f4f934-91aa-471f-ab48-9c70b40e9243");

        public override string Name => "Recipes";

        public override string NickName => "Recipes";

        public override string Description => "Available RenraNex Recipes";

        public override string Category => "RenraNex";

        public override string SubCategory => "00_Params";

        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
