/*
 * Runs a fixed set of two quality checks on one input assembly and reports the outcome as three
 * parallel output lists: check names, pass flags and messages. Both inputs must be present, or the
 * solve stops with no output. The check thresholds are written in inches and scaled into the
 * active project's length units before the checks are built. Each check runs once against the same
 * assembly, and results are read back in the same order as the checks.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Units;
using STUDIO.GH.Components;
using STUDIO.GH.Utility;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using RenraNex.Utility.QC.Assembly;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Assemblies
{
    public class AssemblyQC_Component : STUDIOLicensedComponent
    {
        public AssemblyQC_Component() : base("Assembly QC", "QC", "Run Assembly Checks", "RenraNex", "03_Assemblies")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Assembly_Param(), "Assembly", "A", "Assembly", GH_ParamAccess.item);
            pManager.AddNumberParameter("Roller Spacing", "RS", "Spacing of rollers on the machine. Howick FRAMA 3200 = 8.75\". Howick FRAME 5600 = 9.5\"", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Check Names", "N", "Check Name", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Result", "T", "Check Result", GH_ParamAccess.list);
            pManager.AddTextParameter("Message", "M", "Check Message", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Assembly ghAssembly = null;

            //access the input parameters
            if (!DA.GetData(0, ref ghAssembly))
                return;

            double rollerSpacing = 0.0;
            if (!DA.GetData(1, ref rollerSpacing))
                return;

            var assembly = ghAssembly.Value;

            // Factor from inches to the active project's units, read from the static active
            // project at each solve; the literal thresholds below are multiplied by it.
            var lengthConversion = LengthUnitHelpers.GetConversionFactor(LengthUnits.Inches, RenraNexProject.ActiveProject.LengthUnits);

            var c1 = new StudContinuousWebNotch_AssemblyCheck(4 * lengthConversion);
            // Only the second argument is scaled by the length factor; the 0.6 is passed
            // unchanged.
            var c2 = new StudLocalWebRemoval_AssemblyCheck(0.6, 18 * lengthConversion);


            var checks = new List<AssemblyCheck> { c1, c2 };

            // Results keep the order of the checks list. That keeps index i of the name, result
            // and message outputs about the same check, so adding a check to the list adds one
            // entry to all three outputs.
            var results = checks.Select(c => c.Check(assembly)).ToList();

            //set the outputs
            DA.SetDataList(0, checks.Select(c => c.Name));
            DA.SetDataList(1, results.Select(r => r.Passed));
            DA.SetDataList(2, results.Select(r => r.Message));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E5EF237D-DF7A-4BBC-8B7C-183BE254E542");
    }
}
