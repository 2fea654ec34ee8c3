/*
 * Builds a CleanStructure change whose options say whether unused member types and unused
 * connection types are removed from the structure. Both switches are optional and default to true.
 * GetChange reads them at InOffset and InOffset + 1 and writes them into a CleanStructureOptions.
 */
using Grasshopper.Kernel;
using System;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using STUDIO.GH;
using RenraNex.Members;
using RenraNex.Commands;
using RenraNex.Structures.Changes;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Conditions;
using System.Drawing;

namespace RenraNexGH.Structures.Changes
{
    public class CleanStructure_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public override Guid ComponentGuid => new Guid("e3ea9a15-97cc-41ce-bcab-fb6d19c2cea0");
        public CleanStructure_Component() : base("Clean Structure", "Clean", "Clean unused or invalid parts of a structure", "RenraNex", "05_Structures")
        {
            // Set in the constructor so the flag is already in place before any solve.
            ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            // Both boolean inputs register true as their default. The locals in GetChange also
            // start at true, so an unconnected input and a default input behave the same.
            pManager.AddBooleanParameter("Remove Unused Member Types", "MT", "If true, removes member types that are not used in the structure", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Remove Unused Connection Types", "CT", "If true, removes connection types that are not used in the structure", GH_ParamAccess.item, true);

            pManager[InOffset].Optional = true; // default true
            pManager[InOffset + 1].Optional = true; // default true
        }

        protected override RenraNex.Commands.IChange<RenraNex.Structures.Structure> GetChange(IGH_DataAccess DA)
        {
            bool removeUnusedMemberTypes = true;
            bool removeUnusedConnectionTypes = true;

            // The return values are ignored, because each local already holds the true default. A
            // switch only changes when a value is actually supplied.
            DA.GetData(InOffset, ref removeUnusedMemberTypes);
            DA.GetData(InOffset + 1, ref removeUnusedConnectionTypes);

            // The object initializer runs after the constructor. Whatever the constructor sets for
            // these two properties is replaced by the user's values, so for example MT = false
            // yields RemoveUnusedMemberTypes = false whatever was passed to the constructor.
            return new CleanStructure(new CleanStructureOptions(true, true)
            {
                RemoveUnusedMemberTypes = removeUnusedMemberTypes,
                RemoveUnusedConnectionTypes = removeUnusedConnectionTypes
            });
        }
    }
}
