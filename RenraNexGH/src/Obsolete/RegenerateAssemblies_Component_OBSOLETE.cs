/*
 * Copies the input structure and applies a RegenerateAssemblies change, built from the given
 * assemblies, to that copy. The copy is then output. Both inputs are required. Unlike the other
 * structure components here, it calls no Regenerate on the structure after the change.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures.Changes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Obsolete
{
    public class RegenerateAssemblies_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public RegenerateAssemblies_Component_OBSOLETE() : base("Regenerate Assemblies", "GenAssemblies", "Regenerate the assemblies in a structure", "RenraNex", "05_Structures") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden | GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure? structGoo = null;
            List<GH_Assembly> assemGoo = new List<GH_Assembly>();

            if (!DA.GetData(0, ref structGoo)) return;
            // The assembly list is required, so when GetDataList reports failure the solve ends
            // without output.
            if (!DA.GetDataList(1, assemGoo)) return;

            // The null-conditional chain makes the solve end quietly when either the goo or its
            // Value is null, instead of throwing.
            var structure = structGoo?.Value?.Duplicate();
            if (structure is null) return;

            // OfType drops null values and anything that is not an IAssembly. For example, three
            // goos, one of which has a null Value, pass two assemblies to the change.
            new RegenerateAssemblies(assemGoo.Select(a => a.Value).OfType<RenraNex.Assemblies.IAssembly>()).Apply(structure);

            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("13D11E32-1062-4E4D-9500-01B6F92397A4");
    }
}
