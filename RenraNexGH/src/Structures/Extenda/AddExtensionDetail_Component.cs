/*
 * Takes one structure and a list of extendable detail setups, and outputs a structure with
 * extension details added. The component reads both inputs and calls Duplicate on the incoming
 * structure. It unwraps the setups, hands them to an AddExtendableDetail operation, and runs that
 * operation's Execute on the duplicate. The duplicate is then wrapped as the single output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Stud.Functions.AddExtendableDetails;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Structures.Extenda
{
    public class AddExtensionDetail_Component : STUDIOLicensedComponent
    {

        public AddExtensionDetail_Component() : base("Add Extension Detail", "Extension", "Add Extension Detail", "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // List access means every setup wired into X arrives in one solve call rather than one
            // call per setup.
            pManager.AddParameter(new ExtendableDetailSetup_Param(), "Extendable Detail Setups", "X", "Extendable Detail Setups", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure gh_structure = new GH_Structure();
            var gh_setups = new System.Collections.Generic.List<GH_ExtendableDetailSetup>();
            if (!DA.GetData(0, ref gh_structure)) { return; }
            // GetDataList returns false when X carries no data, so the component stops without
            // output instead of running with an empty setup list.
            if (!DA.GetDataList(1, gh_setups)) { return; }

            // The null-conditionals turn a null wrapper or a null Value into a null structure,
            // which the check below reports as an error.
            RenraNex.Structures.Structure structure = gh_structure?.Value?.Duplicate();

            if (structure == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Structure was null");
                return;
            }

            // OfType drops entries whose Value is null, so such setups are skipped rather than
            // passed to AddExtendableDetail.
            var setups = gh_setups.Select(s => s.Value).OfType<ExtendableDetailSetup>();

            AddExtendableDetail add = new AddExtendableDetail(setups);
            add.Execute(structure);

            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("2A71875B-5F8E-4097-ABC4-313F098508C1");
    }
}
