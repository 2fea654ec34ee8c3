/*
 * Runs a fixed set of quality checks on one assembly and reports them as three parallel lists:
 * names, pass/fail flags and messages. The two stud checks take thresholds written in inches and
 * scaled into the active project's length units before they run. Item i of each output always
 * describes the same check.
 */
using Grasshopper.Documentation;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex;
using RenraNex.Assemblies;
using RenraNex.Connections.ShearTab;
using RenraNex.GH.Core.Params;
using RenraNex.Machines.Howick;
using RenraNex.Projects;
using RenraNex.Utility.QC;
using RenraNex.Utility.QC.Assembly;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RenraNexGH.Assemblies
{
    public class AssemblyQC_Component : STUDIO.GH.Components.STUDIOLicensedComponent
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
            GH_Assembly gh_assembly = null;
            // Both inputs are required. If either is missing, the solve returns before any check
            // runs and the outputs stay empty.
            if (!DA.GetData(0, ref gh_assembly)) return;

            double rollerSpacing = 0.0;
            if (!DA.GetData(1, ref rollerSpacing)) return;

            IAssembly assembly = gh_assembly.Value;

            // This is the factor for going from inches into the active project's units, so the
            // thresholds below can be written in inches. In a millimetre project it would be 25.4,
            // turning the 4.0 inch limit into 101.6.
            double factor = STUDIO.Core.Geometry.Units.LengthUnitHelpers.GetConversionFactor(STUDIO.Core.Geometry.Units.LengthUnits.Inches, RenraNexProject.ActiveProject.LengthUnits);

            StudContinuousWebNotch_AssemblyCheck studContinuousWebNotch_AssemblyCheck = new StudContinuousWebNotch_AssemblyCheck(4.0 * factor);
            // Only the 18 inch length is scaled by the factor. The 0.6 is passed unchanged, as a
            // unit-independent value.
            StudLocalWebRemoval_AssemblyCheck studLocalWebRemoval_AssemblyCheck = new StudLocalWebRemoval_AssemblyCheck(0.6, 18 * factor);

            List<AssemblyCheck> assemblyChecks = new List<AssemblyCheck>()
            {
                studContinuousWebNotch_AssemblyCheck,
                studLocalWebRemoval_AssemblyCheck,
            };

            // Checks run in list order, one result per check. Adding a check to the list above is
            // enough to have it appear on all three outputs.
            List<HealthCheckResult> results = assemblyChecks.Select(c => c.Check(assembly)).ToList();

            DA.SetDataList(0, assemblyChecks.Select(c => c.Name).ToList());
            DA.SetDataList(1, results.Select(r => r.Passed).ToList());
            DA.SetDataList(2, results.Select(r => r.Message).ToList());
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("E5EF237D-DF7A-4BBC-8B7C-183BE254E542");
    }
}
