/*
 * Grasshopper component that reads name patterns and a case flag, then wraps both in a Name
 * condition for output. The pattern list is required, while case sensitivity defaults to true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Conditions.RenraNexObjects;

namespace RenraNex.GH.Conditions.RenraNexObjects;

/// <summary>
/// Builds a condition that matches RenraNex objects whose name fits any pattern in a list.
/// </summary>
public class Name_Component : STUDIOLicensedComponent
{
    public Name_Component() : base("(RenraNex Object) Name", "Name", "Conditions that checks whether a RenraNex object has a name from a whitelist of names", "RenraNex", "Conditions") { }

    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        // The wildcard rules in this description are applied by Name, not here; the pattern
        // strings are forwarded exactly as given.
        pManager.AddTextParameter("Patterns", "P",
            "Patterns may be literal strings (e.g., \"X1.A\") or include '*' wildcards (e.g., \"X1*\").",
            GH_ParamAccess.list);
        // The trailing true is the default used when this input is left unconnected.
        pManager.AddBooleanParameter("Case Sensitive", "C", "Case sensitive?", GH_ParamAccess.item, true);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        var patterns = new List<string>();
        var caseSensitive = true;
        // Patterns are read first; if the list is missing or empty, the solve exits before the
        // case flag is even read.
        if (!DA.GetDataList(0, patterns)) return;
        DA.GetData(1, ref caseSensitive);


        var condition = new Name(patterns, caseSensitive);
        DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new("6AE9C789-1C3F-44A0-991B-16E9DE999102");
}
