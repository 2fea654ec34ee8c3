/*
 * Splits a single structure into its name, members, assemblies and connections, wrapping each item
 * in the matching goo type for Grasshopper outputs. SolveInstance reads the structure, then writes
 * the four outputs by index in the order RegisterOutputParams declares them.
 */
#region Using Directives
using STUDIO.GH.Components;

using System;
using System.Linq;

using RenraNex.Structures;
using RenraNex.Projects;
using RenraNex.Members;
using RenraNex.Connections;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

#endregion

namespace RenraNexGH.Structures
{
    public class DeconstructStructure_Component : STUDIOLicensedComponent
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public DeconstructStructure_Component() : base("Deconstruct Structure", "DeStruc", "Get components of a structure ", "RenraNex", "05_Structures") {
            // Sets the Hidden flag that Grasshopper uses for preview visibility, so the component
            // starts with its preview turned off.
            this.Hidden = true;
        }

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
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Constraint-solved Structure", Grasshopper.Kernel.GH_ParamAccess.item);

        }

        /// <summary>
        /// RegisterOutputParams
        /// </summary>
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            // Output indices 0 to 3 follow this declaration order, and SolveInstance sets them by
            // those numbers, so reordering here needs matching changes there.
            pManager.AddTextParameter("Name", "N", "Name of the structure", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Connections", Grasshopper.Kernel.GH_ParamAccess.list);
        }

        /// <summary>
        /// SolveInstance
        /// </summary>
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // Starts null; if reading input 0 fails, the method returns before any output is set.
            GH_Structure structureGoo = null;
            //Extract structure from input
            if (!DA.GetData(0, ref structureGoo)) return;

            //Get structure name
            DA.SetData(0, structureGoo.Value.Name);

            // Because of the null-conditional, a null Members collection passes null to
            // SetDataList instead of throwing; a non-null one is mapped lazily to one GH_Member
            // per member.
            DA.SetDataList(1, structureGoo.Value.Members?.Select(m => new GH_Member(m)));
            // Same pattern for assemblies, each wrapped as a GH_Assembly.
            DA.SetDataList(2, structureGoo.Value.Assemblies?.Select(a => new GH_Assembly(a)));
            // Same pattern for connections, each wrapped as a GH_Connection.
            DA.SetDataList(3, structureGoo.Value.Connections?.Select(c => new GH_Connection(c)));
        }

        /// <summary>
        /// Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("ed1f005e-c949-43aa-a1d6-436a8250f1e5");

    }
}
