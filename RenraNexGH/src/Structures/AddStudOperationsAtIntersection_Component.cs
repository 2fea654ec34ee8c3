using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.Operations;
using RenraNex.Strategies.Generators;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Structures
{
	/// <summary>
	/// Component that creates a stud operation wherever members meet each input point, curve or
	/// plane, then applies them all to one copy of the structure.
	/// </summary>
	public class AddStudOperationsAtIntersection_Component : STUDIOLicensedComponent
	{
		/// <summary>
		/// Initializes a new instance of the AddStudOperationsAtIntersection_Component class.
		/// </summary>
		public AddStudOperationsAtIntersection_Component()
		  : base(
                  "Add Stud Operations at Intersections",
                  "OpAtInt",
                  "Adds a stud operation to members in an structure anywhere a member intersects the provided point, curve, or plane",
                  "RenraNex",
                  "05_Structures")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.secondary;

		/// <summary>
		/// Registers all the input parameters for this component.
		/// </summary>
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
			pManager.AddGeometryParameter("Geometry", "G", "Points, curves, or planes used to generate operation locations", GH_ParamAccess.list);
			pManager.AddTextParameter("Type", "T", "Type of operation to be added", GH_ParamAccess.list);
			pManager.AddParameter(new Guid_Param(), "IDs", "ID", "Optional IDs or names of members to be included. If ommitted, all assembly members will be included.", GH_ParamAccess.list);

			// When IDs are omitted, gh_appliedToIds stays empty and every generator gets an empty
			// IncludedMemberIds set.
			pManager[3].Optional = true;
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
			GH_Structure input_structure = new GH_Structure();
			List<object> gh_intersects = new List<object>();
			List<string> gh_types = new List<string>();

			List<Guid> gh_appliedToIds = new List<Guid>();

			if (!DA.GetData(0, ref input_structure)) return;
			if (!DA.GetDataList(1, gh_intersects)) return;
			if (!DA.GetDataList(2, gh_types)) return;
			DA.GetDataList(3, gh_appliedToIds);
			var structure = input_structure.Value.DuplicateStructure();

			// With no geometry or no types there is nothing to generate, so the duplicate is
			// returned unchanged.
			if (gh_intersects.Count == 0 || gh_types.Count == 0)
			{
				DA.SetData(0, new GH_Structure(structure));
				return;
			}

			var intersectOperationGenerators = new List<IntersectOperationGenerator>();
			// The longer list sets the count, and the shorter one repeats its last item. For
			// example, 3 geometries and 1 type give 3 operations of that type. 1 geometry and 2
			// types give 2 operations on the same geometry.
			var count = new int[] { gh_intersects.Count, gh_types.Count }.Max();
			for (int i = 0; i < count; i++)
			{
				object intersect = gh_intersects[Math.Min(i, gh_intersects.Count - 1)];

				var op = new StudOperation(gh_types[Math.Min(i, gh_types.Count - 1)], 0);

				// Inputs other than points, curves and planes are silently skipped and create no
				// generator.
				if (intersect is GH_Point ghPoint)
					intersectOperationGenerators.Add(new PointOperationGenerator(ghPoint.Value.ToTriple(), op) { IncludedMemberIds = new HashSet<Guid>(gh_appliedToIds) });
				else if (intersect is GH_Curve ghCurve)
					intersectOperationGenerators.Add(new CurveOperationGenerator(ghCurve.Value.ToSFCurve(), op) { IncludedMemberIds = new HashSet<Guid>(gh_appliedToIds) });
				else if (intersect is GH_Plane ghPlane)
					intersectOperationGenerators.Add(new PlaneOperationGenerator(ghPlane.Value.ToSFPlane(), op) { IncludedMemberIds = new HashSet<Guid>(gh_appliedToIds) });
			}

			// Generators run in input order against the same structure, so later ones see the
			// operations added by earlier ones.
			foreach (var generator in intersectOperationGenerators)
			{
				generator.Execute(structure);
			}

			var newStructure = new GH_Structure(structure);
			DA.SetData(0, newStructure);
		}

		/// <summary>
		/// Provides an Icon for the component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.AddOperation;

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid => new Guid("3FC40F27-59C4-4F58-831F-C4070166C5EE");
	}
}
