/*
 * Wraps a list of extendable detail setups, such as those made by Create Extendable Detail Setup,
 * into one AddExtendableDetail change on a structure. The setups input is registered under the
 * same name that GetChange reads. GetChange unwraps each GH_ExtendableDetailSetup into its
 * ExtendableDetailSetup before building the change.
 */
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components;
using STUDIO.GH.Components.Keyed;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Params;
using RenraNex.Structures;
using System;
using System.Collections.Generic;


namespace RenraNex.GH.Structures.Extenda
{
    public class AddExtensionDetail_Component : Core.Components.Changes.StructureChangeComponent
    {
        protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        public override Guid ComponentGuid => new Guid("b41f4162-b4ef-4db1-ac57-896db231419d");

        public AddExtensionDetail_Component() : base("Add Extension Detail", "Extension", "Add Extension Detail", "RenraNex", "05_Structures")
        {
        }
        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            // The name given here is the key that GetChange reads with access.List, so the two
            // strings must stay identical.
            registry.Add<ExtendableDetailSetup_Param>(
                "Extendable Detail Setups", "X", "Extendable Detail Setups")
                .AsList();
        }
        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            // Unlike the member change, this has no empty or error check. A missing list becomes
            // empty through OrEmpty, and a change is still returned.
            return new Stud.Functions.AddExtendableDetails.AddExtendableDetail(
                access.List<Core.Params.GH_ExtendableDetailSetup, Stud.Functions.AddExtendableDetails.ExtendableDetailSetup>(
                    "Extendable Detail Setups")
                    .OrEmpty()
                );
        }
    }
}
