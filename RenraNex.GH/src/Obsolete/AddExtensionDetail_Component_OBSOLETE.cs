/*
 * Hidden component that applies a list of extendable detail setups to a copy of a structure. The
 * structure and the setup list must both be read before anything happens. The copy is then checked
 * for null, an AddExtendableDetail built from the setups is applied to it, and the copy is output.
 * No regeneration step follows the change.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using Grasshopper.Kernel.Types;
using RenraNex.Stud.Functions.AddExtendableDetails;
using STUDIO.Core.Changes;
namespace RenraNex.GH.Obsolete;

public class AddExtensionDetail_Component_OBSOLETE : STUDIOLicensedComponent
{
    public AddExtensionDetail_Component_OBSOLETE() : base("Add Extension Detail", "Extension", "Add Extension Detail", "RenraNex", "05_Structures") { }
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        pManager.AddParameter(new ExtendableDetailSetup_Param(), "Extendable Detail Setups", "X", "Extendable Detail Setups", GH_ParamAccess.list);

    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        GH_Structure structureRef = new GH_Structure();
        List<GH_ExtendableDetailSetup> setupRef = new List<GH_ExtendableDetailSetup>();
        if (!DA.GetData(0, ref structureRef)) return;
        if (!DA.GetDataList(1, setupRef)) return;
        // The null-conditional chain turns a null wrapper or a null Value into a null structure,
        // which the next check reports as an error instead of throwing.
        Structure structure = structureRef?.Value?.Duplicate();
        if (structure == null)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Structure was null");
            return;
        }
        // OfType drops null setup values and anything that is not an ExtendableDetailSetup, so a
        // list of all-null setups still runs, just with no setups.
        new AddExtendableDetail(setupRef.Select(s => s.Value).OfType<ExtendableDetailSetup>()).Apply(structure);
        DA.SetData(0, new GH_Structure(structure));
    }
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new Guid("2A71875B-5F8E-4097-ABC4-313F098508C1");
}
