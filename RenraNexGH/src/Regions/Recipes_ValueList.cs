/*
 * Value list that offers the available Recipe assets, with its list behaviour coming from
 * AssetValueListBase<Recipe>. These overrides only set its identity, description and placement:
 * the RenraNex 00_Params panel, senary group.
 */
using Grasshopper.Kernel;
using RenraNexGH.Base;
using RenraNexGH.Base.Resources;
using System;

namespace RenraNexGH.Regions
{
    public class Recipes_ValueList : AssetValueListBase<RenraNex.Regions.Recipe>
    {
        /// <summary>
        /// Saved definitions locate this list by this GUID, so it must not change.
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
