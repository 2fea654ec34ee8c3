/*
 * Grasshopper component that renames members in a copy of a structure. It builds one NamingScheme
 * from all the supplied naming setups, optionally enabling member reordering. The scheme is then
 * applied to each assembly of the copy in turn, and the renamed copy is output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Members.Helpers.Naming;
using RenraNex.Structures;

namespace RenraNexGH.Structures.Modify
{
    public class ApplyNamingScheme_Component : STUDIOLicensedComponent
    {
        public ApplyNamingScheme_Component() : base(
            "Apply Naming Scheme",
            "NameScheme",
            "Apply naming scheme",
            "RenraNex",
            "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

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
            var structure = new GH_Structure();
            var nameSetups = new List<GH_NamingSetup>();
            bool sortMembers = false;
            if (!DA.GetData(0, ref structure)) return;
            // The naming setups are required; a missing list stops the solve without output.
            if (!DA.GetDataList(1, nameSetups)) return;
            // The ordering flag has a registered default of false. Its read is still checked, so a
            // failed read ends the solve.
            if (!DA.GetData(2, ref sortMembers)) return;

            var newStructure = structure.Value.DuplicateStructure();
            // A single scheme instance, holding every setup, is shared by all assemblies. Setting
            // SortMembers here controls whether Apply also reorders members.
            var scheme = new NamingScheme(nameSetups.Select(g => g.Value)) { SortMembers = sortMembers };
            // The scheme runs on the duplicated structure's assemblies, so the input structure's
            // names and order are left unchanged.
            foreach (var assembly in newStructure.Assemblies)
            {
                scheme.Apply(assembly);
            }
            DA.SetData(0, new GH_Structure(newStructure));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("31950044-9DC1-40EF-8ADA-BB7CD4CA528F");
    }
}
