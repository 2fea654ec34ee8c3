using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.Structures;
using RenraNex.Transforms;
using System;

namespace RenraNexGH.Structures
{
	/// <summary>
	/// Component that runs a MemberArray transform on a structure using a given plane and outputs
	/// the result.
	/// </summary>
	public class ArrayMembers_Component : STUDIOLicensedComponent
	{
		/// <summary>
		/// Initializes a new instance of the ArrayMembers_Component class.
		/// </summary>
		public ArrayMembers_Component()
		  : base(
                  "Array Members",
                  "Array",
                  "Transform a structure into an array of members", "RenraNex", "05_Structures")
		{
		}

        /// <summary>
        /// Quarternary exposure places this component in a later panel group than the secondary
        /// structure components.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
			// WorldXY is the default, so the plane input only fails when it is explicitly given no
			// data.
			pManager.AddPlaneParameter("Plane", "P", "Plane", GH_ParamAccess.item, Plane.WorldXY);
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Transformed Structure", "S", "Transformed Structure", GH_ParamAccess.item);
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">The DA object can be used to retrieve data from input parameters and 
		/// to store data in output parameters.</param>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Structure structure = null;
			Plane plane = Plane.Unset;

			if (!DA.GetData(0, ref structure)) return;
			if (!DA.GetData(1, ref plane)) return;

			// A null structure leaves the output unset.
			if (structure != null)
			{
				// The structure value is passed in without duplicating it here. The output is
				// whatever Execute returns.
				var memberArray = new RenraNex.Transforms.MemberArray(structure.Value)
				{
					Plane = plane.ToSFPlane()
				};

				var result = memberArray.Execute();

				DA.SetData(0, new GH_Structure(result));
			}
		}

		/// <summary>
		/// Provides an Icon for the component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid => new Guid("E61C5BF6-2155-4B63-B359-23B9C0C30DC7");
	}
}
