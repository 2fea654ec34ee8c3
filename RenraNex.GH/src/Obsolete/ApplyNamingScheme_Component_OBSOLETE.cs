/*
 * Hidden component that names the members of a copied structure. All naming setups are combined
 * into one NamingScheme whose SortMembers flag comes from the ordering input. That scheme is
 * applied to each assembly of the copy in turn, and then the copy is output.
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
using RenraNex.Members.Helpers.Naming;
using RenraNex.Assemblies;
namespace RenraNex.GH.Obsolete;

public class ApplyNamingScheme_Component_OBSOLETE : STUDIOLicensedComponent
{
    public ApplyNamingScheme_Component_OBSOLETE() : base("Apply Naming Scheme", "NameScheme", "Apply naming scheme", "RenraNex", "05_Structures") { }
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        pManager.AddParameter(new NamingSetup_Param(), "Naming Setups", "N", "Naming Scheme Setups", GH_ParamAccess.list);
        pManager.AddBooleanParameter("Apply Ordering", "O", "Whether to reorder the members in the structure according to the naming scheme setups", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        GH_Structure structureRef = new GH_Structure();
        List<GH_NamingSetup> setupRefs = new List<GH_NamingSetup>();
        bool sort = false;
        if (!DA.GetData(0, ref structureRef)) return;
        if (!DA.GetDataList(1, setupRefs)) return;
        // Even this boolean, which has a default, must be read successfully or the solve stops;
        // the registered default of false normally supplies it.
        if (!DA.GetData(2, ref sort)) return;

        var newStructure = structureRef.Value.Duplicate();
        // Setups are passed straight through as their Value, with no null filtering.
        var namingScheme = new NamingScheme(setupRefs.Select(g => g.Value)) { SortMembers = sort };
        // One scheme instance serves every assembly, so any state it keeps between Apply calls
        // carries over from one assembly to the next.
        foreach (IAssembly assembly in newStructure.Assemblies)
        {
            namingScheme.Apply(assembly);
        }
        DA.SetData(0, new GH_Structure(newStructure));
    }
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new Guid("31950044-9DC1-40EF-8ADA-BB7CD4CA528F");
}
