/*
 * Grasshopper component that merges a list of incoming conditions into one OR condition via
 * ConditionFactory and outputs it as a single item. Null wrappers and null values are removed
 * first, and no output is produced if none remain.
 */
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Factories;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System.Collections.Generic;
using System.Linq;
using Condition = STUDIO.Core.Conditions.ICondition;
using System;

namespace RenraNex.GH.Conditions;

public class OrCondition_Component : STUDIOLicensedComponent
{
    public OrCondition_Component() : base("Or Condition", "Or",
        "Create a condition in which at least one child condition must be true", "RenraNex", "Conditions")
    { }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddParameter(new Condition_Param(), "Conditions", "C", "Conditions", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        var ghConditions = new List<GH_Condition>();
        // A false return means the list input produced no data, so the solve exits with an empty
        // output.
        if (!DA.GetDataList(0, ghConditions)) return;
        
        // OfType filters out the nulls produced by x?.Value, so an input of [null, A] reaches the
        // factory as just [A].
        var validConditions = ghConditions.Select(x => x?.Value).OfType<Condition>().ToList();
        if (validConditions.Count == 0) return;
        
        var orCondition = ConditionFactory.CreateOrCondition(validConditions);
        DA.SetData(0, new GH_Condition(orCondition));
    }

    protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new("C33BAA8F-B786-4ABE-94A9-2AE5C714183C");
}
