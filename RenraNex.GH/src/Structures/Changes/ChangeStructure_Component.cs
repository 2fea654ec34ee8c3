/*
 * Passes a structure change from the input straight through as the component's change, with no
 * proxy or wrapping. The input is optional, so when nothing is connected, OrNull yields null and
 * that null is returned as the change.
 */
using System;
using System.Drawing;

using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Params;

using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;

using Grasshopper.Kernel;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Components.Keyed;

namespace RenraNex.GH.Structures.Changes
{
    public class ChangeStructure_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new Guid("727F6A2B-5A19-402F-A144-BD1A6BCCEB3E");

        public ChangeStructure_Component() : base("Change Structure", "Change", "Apply a change to a structure", "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            registry.AddChange<Structure>("Change", "C", "Change to apply to the structure")
                .Optional();
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            // Unlike the other change components, this one makes no HasErrors check; whatever
            // OrNull returns is handed back directly.
            return access.Change<Structure>("Change").OrNull();
        }
    }
}
