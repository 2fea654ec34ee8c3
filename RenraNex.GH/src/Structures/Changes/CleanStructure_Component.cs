/*
 * Builds a CleanStructure change that can remove member types and connection types the structure
 * does not use. GetChange reads two optional booleans and places them into the options object.
 * Each defaults to true, both at registration and in its Or fallback. There is no error check,
 * since both inputs have defaults.
 */
using System;
using RenraNex.Changes.Structures;

using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;

using Grasshopper.Kernel;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;

namespace RenraNex.GH.Structures.Changes
{
    public class CleanStructure_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new Guid("062ba4e1-52f0-4658-a737-21f71f5d1031");

        public CleanStructure_Component() : base("Clean Structure", "Clean", "Clean unused or invalid parts of a structure", "RenraNex", "05_Structures")
        {
            this.ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            // This default and the Or(true) fallback in GetChange are separate literals, so keep
            // them in step.
            registry.AddBoolean("Remove Unused Member Types", "MT", "If true, removes member types that are not used in the structure")
                .Optional().WithDefault(true);
            registry.AddBoolean("Remove Unused Connection Types", "CT", "If true, removes connection types that are not used in the structure")
                .Optional().WithDefault(true);
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            var removeUnusedMemberTypes = access.Boolean("Remove Unused Member Types").Or(true);
            var removeUnusedConnectionTypes = access.Boolean("Remove Unused Connection Types").Or(true);

            // The object initializer runs after the CleanStructureOptions constructor, so
            // RemoveUnusedMemberTypes and RemoveUnusedConnectionTypes end up with the input values
            // whatever the constructor set.
            return new CleanStructure(new CleanStructureOptions(true, true)
            {
                RemoveUnusedMemberTypes = removeUnusedMemberTypes,
                RemoveUnusedConnectionTypes = removeUnusedConnectionTypes
            });
        }
    }
}
