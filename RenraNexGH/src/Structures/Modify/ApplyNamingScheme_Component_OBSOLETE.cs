/*
 * Builds one naming scheme from the supplied naming setups and applies it to every assembly of a
 * copied structure, then outputs the copy. The scheme can also reorder members when asked. All
 * three inputs are required. The ordering flag has a default of false, so it has a value even when
 * nothing is connected.
 */
using STUDIO.GH.Components;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members.Helpers.Naming;
using RenraNex.Structures;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Structures.Modify
{
    public class ApplyNamingScheme_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public ApplyNamingScheme_Component_OBSOLETE()
          : base("Apply Naming Scheme", "NameScheme", "Apply naming scheme", "RenraNex", "05_Structures")
        {
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new NamingSetup_Param(), "Naming Setups", "N", "Naming Scheme Setups", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddBooleanParameter("Apply Ordering", "O", "Whether to reorder the members in the structure according to the naming scheme setups", Grasshopper.Kernel.GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // initialize input variables
            GH_Structure ghStructure = new GH_Structure();
            System.Collections.Generic.List<GH_NamingSetup> ghNamingSetups = new System.Collections.Generic.List<GH_NamingSetup>();
            bool applyOrdering = false;

            // get input data
            if (!DA.GetData(0, ref ghStructure)) { return; }
            // An empty or unconnected setups list makes GetDataList return false, so the component
            // stops without output rather than applying an empty scheme.
            if (!DA.GetDataList(1, ghNamingSetups)) { return; }
            if (!DA.GetData(2, ref applyOrdering)) { return; }

            // duplicate Structure object so we can modify it in place
            Structure structure = ((Structure)ghStructure.Value).Duplicate();

            // make naming scheme
            NamingScheme scheme = new NamingScheme(ghNamingSetups.Select(g => g.Value))
            {
                SortMembers = applyOrdering
            };

            // apply naming scheme to each assembly
            foreach (IAssembly a in structure.Assemblies)
            {
                // One scheme instance is applied to each assembly in turn. Its SortMembers flag
                // comes from the ordering input, and the setups are the GH wrappers' values taken
                // in input order.
                scheme.Apply(a);
            }

            //send the structure on
            DA.SetData(0, new GH_Structure(structure));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// This GUID is how Grasshopper files refer to the component, so it must stay fixed for
        /// saved definitions to load it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("31950044-9DC1-40EF-8ADA-BB7CD4CA528F");
    }
}
