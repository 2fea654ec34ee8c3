/*
 * Grasshopper component that reads a structure and a list of step strings, parses each string into
 * an assembly step, replays the steps over the structure with Assemble, and outputs two condition
 * lists with one entry per step: the members present before the step and the members it added.
 */
namespace RenraNex.Sandbox.GH.AssemblySteps.Components;

using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Sandbox.GH.AssemblySteps.Functions;
using RenraNex.Sandbox.GH.AssemblySteps.Model;
using System;
using System.Collections.Generic;
using System.Linq;

public class AssemblySteps_Component : STUDIOLicensedComponent
{
    public AssemblySteps_Component() : base("Assembly Steps", "Assemble", "Assembly steps", "RenraNex.Sandbox", "Assembly")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure to assemble", GH_ParamAccess.item);
        pManager.AddTextParameter("Steps", "ST", "Assembly steps to execute", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Condition_Param(), "Existing", "E", "Condition for existing members at step", GH_ParamAccess.list);
        
        pManager.AddParameter(new Condition_Param(), "Added", "A", "Condition for added members at step", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        var ghStructure = new GH_Structure();
        var stepsText = new List<string>();

        // If either input is missing, the solve ends here and no outputs are set.
        if (!DA.GetData(0, ref ghStructure)) return;
        if (!DA.GetDataList(1, stepsText)) return;

        // Parsing keeps input order, and a string without a '/' makes AssemblyStep.From throw,
        // which ends the solve.
        var steps = stepsText.Select(AssemblyStep.From).ToList();
        var functions = new Assemble(steps);
        var results = functions.Execute(ghStructure.Value);

        // Both outputs come from the same results list, so item i of Existing and item i of Added
        // describe the same step.
        DA.SetDataList(0, results.Select(r => new GH_Condition(r.ExistingCondition)));
        DA.SetDataList(1, results.Select(r => new GH_Condition(r.AddedCondition)));
    }


    protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new Guid("A6092F1A-D6E1-4712-A895-97857626FF73");
}
