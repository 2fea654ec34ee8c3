/*
 * Splits the members of an incoming structure wherever they meet user-supplied geometry, and
 * returns the changed structure. The input geometry is converted item by item into member
 * intersectors, and unconvertible items are dropped with a warning. The intersectors and the
 * active project's distance tolerance build a SplitMember change, gated by an optional member
 * condition. MembersProxy wraps that change so it applies to a Structure. The change is applied to
 * a duplicate of the input, and the duplicate is then regenerated before output.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Assemblies;
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Structures;
using System.Collections.Generic;
using System;
using STUDIO.GH.Drawings;
using STUDIO.Core.Drawings.Generators.Dims;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Drawings.Style;
using RenraNex.Comparers.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.NameGenerators;
using Rhino.Geometry;

namespace RenraNex.GH.Obsolete
{    
    public class SplitMembers_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public SplitMembers_Component_OBSOLETE() : base("Split Members", "Split", "Split members in a structure where they intersect provided geometry", "RenraNex", "05_Structures")
        {
        }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar while definitions that already hold
        /// it still load.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Geometry", "G", "Points, curves, and/or planes used to split", GH_ParamAccess.list);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);

            // Only the condition input may be left unwired; structure and geometry are required by
            // the early returns in SolveInstance.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghstructure = new GH_Structure();
            List<object> geometries = new List<object>();
            STUDIO.GH.Params.GH_Condition<Member> condition = new GH_Condition<Member>();

            // A missing structure or geometry list ends the solve with no output.
            if (!DA.GetData(0, ref ghstructure)) { return; }
            if (!DA.GetDataList(1, geometries)) { return; }
            DA.GetData(2, ref condition);

            // A wired structure whose Value is null is reported as an error rather than reaching
            // Duplicate.
            if (ghstructure?.Value == null)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Structure was null.");
                return;
            }
            // The split is applied to the result of Duplicate, not to the incoming value.
            Structure structure = ghstructure.Value.Duplicate();

            // With no condition supplied, a TrueCondition is used in its place.
            ICondition<Member> theCondition = condition?.Value ?? new STUDIO.Core.Conditions.Primitives.TrueCondition<Member>();
            // The tolerance is not an input here; it always comes from the active project.
            double tolerance = RenraNexProject.ActiveProject.DistanceTolerance;

            List<IMemberIntersector> intersectors = new List<IMemberIntersector>();

            // Each item that fails conversion adds a warning and is skipped, so the split still
            // runs with the items that did convert, even if that leaves the list empty.
            foreach(object geometry in geometries)
            {
                if(IntersectorConverter.TryConvert(geometry, out IMemberIntersector result))
                {
                    intersectors.Add(result);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some of the provided geometry were not valid intersectors.");
                }
            }

            // When attaches the condition to the member-level split, and MembersProxy lets that
            // member change be applied to the whole structure.
            Change<Structure> memberChange = new MembersProxy(new SplitMember(intersectors, tolerance).When(theCondition));

            // Regenerate runs only after the change has been applied, so it works from the split
            // members.
            memberChange.Apply(structure);
            structure.Regenerate();
            DA.SetData(0, new GH_Structure(structure));
        }

        protected override System.Drawing.Bitmap Icon { get { return RenraNexGHResources.RenraNex_Red; } }
        /// <summary>
        /// The GUID ties saved Grasshopper definitions to this component and must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("3EEE6D66-E5C7-4942-9D48-6687251EEFBC"); } }
    }
}
