/*
 * Splits the members of a copied structure where they meet the supplied points, curves or planes.
 * Each geometry item is converted into an intersector. Items that fail to convert are skipped with
 * a warning, and the rest go to a SplitMembers change along with the active project's distance
 * tolerance and an optional member condition, which defaults to all members. The copy is
 * regenerated and output.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using RenraNex.Commands;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNexGH.Obsolete
{
    public class SplitMembers_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public SplitMembers_Component_OBSOLETE() : base("Split Members", "Split", "Split members in a structure where they intersect provided geometry", "RenraNex", "05_Structures") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden | GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // Generic geometry with list access delivers all the splitting items in one solve.
            pManager.AddGeometryParameter("Geometry", "G", "Points, curves, and/or planes used to split", GH_ParamAccess.list);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);

            // Only the condition is optional; the structure and the geometry list are required.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Input
            GH_Structure? structGoo = new GH_Structure();
            // The items are kept untyped so that IntersectorConverter decides which ones are
            // usable.
            List<object> intersectorObjs = new List<object>();
            GH_Condition<Member>? conditionCom = new GH_Condition<Member>();

            if (!DA.GetData(0, ref structGoo)) return;
            if (!DA.GetDataList(1, intersectorObjs)) return;
            DA.GetData(2, ref conditionCom);

            // A null structure is reported as an error message on the component and ends the solve
            // before Duplicate is called.
            if (structGoo is null || structGoo.Value is null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Structure was null.");
                return;
            }

            // Operation
            Structure structure = structGoo.Value.Duplicate();
            // With no condition, TrueCondition makes every member a candidate for splitting.
            var condition = conditionCom?.Value ?? new TrueCondition<Member>();
            // The tolerance comes from the active project rather than from an input, so changing
            // the project's tolerance changes the result.
            var distTol = RenraNexProject.ActiveProject.DistanceTolerance;
            List<IMemberIntersector> intersectors = new List<IMemberIntersector>();

            foreach (object intersectorObj in intersectorObjs)
            {
                // A warning is added for each item that fails to convert. For example, with three
                // items of which one fails, two intersectors are used and one warning is raised.
                if (IntersectorConverter.TryConvert(intersectorObj, out IMemberIntersector? intersector)) 
                    intersectors.Add(intersector);
                else AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Some of the provided geometry were not valid intersectors.");
            }

            // When every item fails, the intersector list is empty and SplitMembers still runs
            // with it.
            new SplitMembers(intersectors, distTol, condition).Apply(structure);

            // Regenerate runs after the split, on the copy that holds the split members.
            structure.Regenerate();

            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("3EEE6D66-E5C7-4942-9D48-6687251EEFBC");
    }
}
