#region Using Directives
using STUDIO.GH.Components;

using System;
using System.Collections.Generic;
using System.Linq;

using RenraNex.Structures.Helpers;
using RenraNex.Structures;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
#endregion

namespace RenraNexGH.Structures
{
    /// <summary>
    /// Merges a list of structures into one named structure; inputs are passed straight to the
    /// helper.
    /// </summary>
    public class CombineStructures_Component : STUDIOLicensedComponent
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public CombineStructures_Component() : base("Combine Structures", "CombStruc", "Combine a list of structures into a single structure", "RenraNex", "05_Structures") { }

        /// <summary>
        /// Exposure
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.primary;

        /// <summary>
        /// RegisterInputParams
        /// </summary>
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            //Inputs
            pManager.AddTextParameter("Name", "N", "Name of new structure", Grasshopper.Kernel.GH_ParamAccess.item);
            // List access means one solve receives the whole list, so all structures end in a
            // single output.
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Structures to combine", Grasshopper.Kernel.GH_ParamAccess.list);

        }

        /// <summary>
        /// RegisterOutputParams
        /// </summary>
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            //Outputs
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Combined Structure", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        /// <summary>
        /// SolveInstance
        /// </summary>
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // Declare a variable for the input String.
            string newName = string.Empty;
            // If the name input is missing, the empty default name is passed to the helper.
            List<GH_Structure> structures = new List<GH_Structure>();
   

            // Use the DA object to retrieve the data inside the first input parameter.
            // If the retieval fails (for example if there is no data) we need to abort.
            DA.GetData(0, ref newName);
            
            // No structures means no output at all, rather than an empty structure.
            if (!DA.GetDataList(1, structures)) return;


            // Wrapper values are passed unfiltered, so null entries reach the helper as they are.
            Structure newStructure = StructureHelpers.CombineStructures(structures.Select(gh => gh.Value), newName);

            // Assign the output to the corresponding output parameter.
            DA.SetData(0, new GH_Structure(newStructure));


        }

        /// <summary>
        /// Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("A1ABFB3D-A56E-4204-B665-7E8800C040E9");

    }
}
