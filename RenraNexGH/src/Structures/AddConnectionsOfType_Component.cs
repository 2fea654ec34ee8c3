using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using RenraNex.Connections;
using RenraNex.Connections.Constraints;
using RenraNex.GH.Core.Params;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using RenraNex.Structures.Strategies;
using System;
using System.Linq;

namespace RenraNexGH.Structures
{
	/// <summary>
	/// Component that outputs the input structure with valid connections of one chosen connection
	/// type generated and added.
	/// </summary>
	public class AddConnectionsOfType_Component : STUDIOLicensedComponent
	{
		/// <summary>
		/// Initializes a new instance of the AddConnectionsOfType_Component class.
		/// </summary>
		public AddConnectionsOfType_Component()
		  : base(
                  "Add Connections Of Type",
                  "AddCT",
                  "Generate and add valid connections of a certain connection type to a structure",
                  "RenraNex",
                  "05_Structures")
		{
		}

		public override GH_Exposure Exposure { get => GH_Exposure.secondary; }

		/// <summary>
		/// Registers all the input parameters for this component.
		/// </summary>
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
			pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection type to generate and add to structure", GH_ParamAccess.item);
			pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance for distance constraints", GH_ParamAccess.item, 0.01);
			pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance for angular constraints", GH_ParamAccess.item, 0.01);
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">The DA object can be used to retrieve data from input parameters and 
		/// to store data in output parameters.</param>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Structure gh_structure = new GH_Structure();
			GH_ConnectionType gH_ConnectionType = new GH_ConnectionType();
			// These fallbacks match the registered input defaults of 0.01; keep both in step.
			double distanceTolerance = 0.01;
			double angularTolerance = 0.01;

			// Structure and connection type are required: if either is missing the solve ends and
			// nothing is output. Both tolerances are optional.
			if (!DA.GetData(0, ref gh_structure)) return;
			if (!DA.GetData(1, ref gH_ConnectionType)) return;
			DA.GetData(2, ref distanceTolerance);
			DA.GetData(3, ref angularTolerance);

			// Connections are added to the duplicate, not to the incoming structure value.
			var structure = gh_structure.Value.DuplicateStructure();
			StructureHelpers.CreateAndAddValidConnectionsOfType(structure, gH_ConnectionType.Value, distanceTolerance, angularTolerance);

			DA.SetData(0, new GH_Structure(structure));
		}

		/// <summary>
		/// Provides an Icon for the component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid => new Guid("59dd3c2d-7f13-4661-8f4e-ba0a6e75a220");
	}
}
