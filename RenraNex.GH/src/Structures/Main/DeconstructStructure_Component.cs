using System;
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Structures.Main
{
    public class DeconstructStructure_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the DeconstructStructure_Component class.
        /// </summary>
        public DeconstructStructure_Component()
          : base("Deconstruct Structure", "DeStruc",
              "Get components of a structure ",
              "RenraNex", "05_Structures")
        {
            // Keeps the component off the canvas by default while it stays loadable, so saved
            // definitions that use it still open.
            Hidden = true;
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Item access, so Grasshopper runs the solve once per structure in the input tree.
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Constraint-solved Structure", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output indices 0 to 3 are the slots SolveInstance fills, so reordering these
            // registrations means changing those indices too.
            pManager.AddTextParameter("Name", "N", "Name of the structure", GH_ParamAccess.item);
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members", GH_ParamAccess.list);
            pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);
            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Connections", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var gh_structure = new GH_Structure();
            // A missing or unconvertible structure leaves every output empty instead of producing
            // nulls.
            if (!DA.GetData(0, ref gh_structure)) return;

            // Null-conditional access means a structure with no value or with null collections
            // outputs null or an empty list rather than throwing.
            DA.SetData(0, gh_structure?.Value?.Name);
            // Each member is wrapped in a new Goo so it can flow to downstream Member parameters.
            DA.SetDataList(1, gh_structure?.Value?.Members?.Select(m => new GH_Member(m)));
            DA.SetDataList(2, gh_structure?.Value?.Assemblies?.Select(a => new GH_Assembly(a)));
            DA.SetDataList(3, gh_structure?.Value?.Connections?.Select(c => new GH_Connection(c)));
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
            get { return new Guid("ed1f005e-c949-43aa-a1d6-436a8250f1e5"); }
        }
    }
}
