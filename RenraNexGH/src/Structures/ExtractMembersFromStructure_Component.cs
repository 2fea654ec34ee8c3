#region Using Directives
using STUDIO.GH.Components;

using System;
using System.Collections.Generic;
using System.Linq;

using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using RenraNex.Projects;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;


#endregion

namespace RenraNexGH.Structures
{
    /// <summary>
    /// Splits a structure in two by member id, leaving the input structure unchanged.
    /// </summary>
    public class ExtractMembersFromStructure_Component : STUDIOLicensedComponent
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ExtractMembersFromStructure_Component() : base("Extract Members From Structure", "ExMem", "Extract members from a structure into a separate structure", "RenraNex", "05_Structures") { }

        /// <summary>
        /// Exposure
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.secondary;

        /// <summary>
        /// RegisterInputParams
        /// </summary>
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            //Inputs
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Constraint-solved Structure", Grasshopper.Kernel.GH_ParamAccess.item);
            // Ids come in as text and must parse as Guids; a malformed string throws in the
            // conversion below.
            pManager.AddTextParameter("Member Ids", "M", "Ids of members to extract", Grasshopper.Kernel.GH_ParamAccess.list);

        }

        /// <summary>
        /// RegisterOutputParams
        /// </summary>
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            // X gets the extracted members and R what is left; outputs are set in that order.
            pManager.AddParameter(new Structure_Param(), "Extracted Structure", "X", "Extracted Structure", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new Structure_Param(), "Remaining Structure", "R", "Remaining Structure", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        /// <summary>
        /// SolveInstance
        /// </summary>
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // Declare a variable for the input String.
            GH_Structure gh_structure = null;
            List<string> ids = new List<string>();

            // Use the DA object to retrieve the data inside the first input parameter.
            // If the retieval fails (for example if there is no data) we need to abort.
            if (!DA.GetData(0, ref gh_structure)) return;
            // An empty or missing id list ends the solve with no output, not an unchanged copy.
            if (!DA.GetDataList(1, ids)) return;

            //convert ids
            IEnumerable<Guid> guids = ids.ConvertAll(x => new Guid(x));

            //duplicate structure
            Structure structure = gh_structure.Value.DuplicateStructure();

            //extract members
            Structure newStructure;
            // The duplicate is changed in place to become the remainder, which is why the input
            // structure is copied first.
            structure.ExtractMembers(guids, out newStructure);

            // Assign the output to the corresponding output parameter.
            DA.SetData(0, new GH_Structure(newStructure));
            // Ids not found in the structure still give a remainder; only listed ids matching
            // members are moved.
            DA.SetData(1, new GH_Structure(structure));


        }

        /// <summary>
        /// Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("3CECBC12-29BB-4171-989D-CC3B3FAA9629");

    }
}
