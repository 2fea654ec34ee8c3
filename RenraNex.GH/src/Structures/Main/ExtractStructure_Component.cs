using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.Core.Conditions;
using RenraNex.GH.Core.Params;
using RenraNex.Structures.Utilities;
using RenraNex.Members;

namespace RenraNex.GH.Structures.Main
{
    /// <summary>
    /// Splits one structure into several, one per member condition, using ExtractStructures.
    /// </summary>
    public class ExtractStructure_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the ExtractStructure_Component class.
        /// </summary>
        public ExtractStructure_Component()
          : base("Extract Structures", "Extract",
              "Extract sub-structures from a structure",
              "RenraNex", "05_Structures")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // List access so several conditions reach a single solve and yield a list of extracted
            // structures.
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.list);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Extracted Structures", "S", "Extracted Structures", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var gh_structure = new GH_Structure();
            var gh_conditions = new List<GH_Condition<Member>>();

            if (!DA.GetData(0, ref gh_structure)) return;
            // An empty condition list counts as no data, so nothing is output rather than an empty
            // list.
            if (!DA.GetDataList(1, gh_conditions)) return;

            // Unlike the deconstruct component, there is no null guard here, so a structure Goo
            // without a value will throw.
            var extracted_stuctures = StructureHelpers.ExtractStructures(gh_structure.Value, 
                gh_conditions.Select(c => c.Value));


            // Each extracted structure is wrapped separately, so the output count follows what
            // ExtractStructures returns.
            DA.SetDataList(0, extracted_stuctures.Select(s => new GH_Structure(s)));
        }
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Core.Resources.RenraNexGHResources.RenraNex_Red;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("3CECBC12-29BB-4171-989D-CC3B3FAA9629"); }
        }
    }
}
