/*
 * Grasshopper component that combines a list of incoming conditions into one AND condition through
 * ConditionFactory. SolveInstance reads the list, drops empty entries, and outputs the combined
 * condition as a single item, or nothing when no usable condition remains.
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

public class AndCondition_Component : STUDIOLicensedComponent
{
    public AndCondition_Component() : base("And Condition", "And",
        "Create a condition in which all child conditions must be true", "RenraNex", "Conditions")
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
        // GetDataList returns false when the input yields no data, and the solve then ends with
        // the output left empty.
        if (!DA.GetDataList(0, ghConditions)) return;
        
        // x?.Value turns a null wrapper into null, and OfType drops nulls, so inputs [A, null, B]
        // become [A, B] before reaching the factory.
        var validConditions = ghConditions.Select(x => x?.Value).OfType<Condition>().ToList();
        if (validConditions.Count == 0) return;
        
        var andCondition = ConditionFactory.CreateAndCondition(validConditions);
        DA.SetData(0, new GH_Condition(andCondition));
    }

    protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new("6D4A8F9A-5230-432C-B03F-75CF4C718E49");
}
