/*
 * Grasshopper component that collects a list of GUIDs and outputs a CreatorHasId condition built
 * from the whole list; its description says the condition checks the ID of an operation's creator.
 */
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using RenraNex.Conditions.Operations;

namespace RenraNex.GH.Conditions.Operations;

public class CreatorHasId_Component : STUDIOLicensedComponent
{
    public CreatorHasId_Component()
        : base("(Operation) Creator Has ID", "Creator", "Condition that checks the ID of an operation's creator",
            "RenraNex", "Conditions")
    { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        // List access hands the full set of IDs to a single solve instead of running once per ID.
        pManager.AddParameter(new Guid_Param(), "IDs", "ID", "IDs", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        var ids = new List<Guid>();
        // When no IDs arrive the list read fails and the output stays empty, so a CreatorHasId is
        // built only from a list that delivered data.
        if (!DA.GetDataList(0, ids)) return;

        var condition = new CreatorHasId(ids);
        DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new("C81A403F-E098-475D-9E34-B55004FA830A");
}
