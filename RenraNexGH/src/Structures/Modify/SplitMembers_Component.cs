/*
 * Splits structure members where they meet the supplied geometry. SolveInstance reads a structure,
 * a list of geometry and an optional member condition, then converts each geometry item into an
 * IMemberIntersector. It passes the converted intersectors, the condition and the active project's
 * distance tolerance to SplitMembers.Execute, which acts on a duplicate of the structure. Items
 * that fail conversion are skipped with a warning, and the solve continues.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;

using Rhino.Geometry;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Structures;
using RenraNex.Structures;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using STUDIO.GH.Components;
using STUDIO.Core.Utility.NameGenerators;
using STUDIO.Core.Conditions;
using RenraNex.GH.Core.Utilities;
using RenraNex.Structures.Helpers;
using RenraNex.Projects;

namespace RenraNexGH.Structures.Modify
{
    public class SplitMembers_Component : STUDIOLicensedComponent
    {
        public SplitMembers_Component() : base("Split Members", "Split", "Split members in a structure where they intersect provided geometry", "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Geometry", "G", "Points, curves, and/or planes used to split", GH_ParamAccess.list);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            // Only the condition input is optional. When it is absent it later becomes
            // TrueCondition, so every member can be split.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure _ghStructure = new GH_Structure();
            var geometry = new List<Object>();

            GH_Condition<Member> gh_Condition = new GH_Condition<Member>();

            // Input handling
            if (!DA.GetData(0, ref _ghStructure)) return;
            // If the geometry list cannot be read, the solve ends with no output.
            if (!DA.GetDataList(1, geometry)) return;
            DA.GetData(2, ref gh_Condition);

            // This catches a wrapper whose Value is null, which would otherwise fail at
            // DuplicateStructure.
            if (_ghStructure?.Value == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Structure was null.");
                return;
            }

            var _structure = _ghStructure.Value.DuplicateStructure();

            ICondition<Member> condition = gh_Condition?.Value ?? new TrueCondition<Member>();

            // The tolerance comes from the active project rather than from an input, so results
            // follow the project's settings.
            var distanceTol = RenraNexProject.ActiveProject.DistanceTolerance;

            List<IMemberIntersector> intersectors = new();

            foreach (var item in geometry)
            {
                // Items are converted one at a time. For example, with three items where one
                // fails, two intersectors are kept and one warning is added, and every failure
                // adds a warning with the same text.
                if (IntersectorConverter.TryConvert(item, out var intersector))
                {
                    intersectors.Add(intersector);
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Some of the provided geometry were not valid intersectors.");
            }

            // Execute is still called when no item converted, and in that case the intersector
            // list is empty.
            SplitMembers.Execute(_structure, intersectors, condition, distanceTol);

            // Set output
            DA.SetData(0, new GH_Structure(_structure));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("3EEE6D66-E5C7-4942-9D48-6687251EEFBC");
    }
}
