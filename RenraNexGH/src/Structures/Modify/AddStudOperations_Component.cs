/*
 * Grasshopper component that places stud operations on a copy of a structure wherever its members
 * meet given points, curves or planes. Geometry, operation type and tolerance lists are matched
 * index by index, with shorter lists repeating their last item. Each pair that converts to an
 * intersector becomes an IntersectorOperationGenerator, filtered by optional member and
 * member-operation conditions. The generators then run in input order against the same copy, which
 * is output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Stud.Operations;
using RenraNex.Structures;

namespace RenraNexGH.Structures.Modify
{
    public class AddStudOperations_Component : STUDIOLicensedComponent
    {
        public AddStudOperations_Component() : base(
            "Add Stud Operations",
            "AddOps",
            "Adds a stud operation to members in an structure anywhere a member intersects the provided point, curve, or plane",
            "RenraNex",
            "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Geometry", "G", "Points, curves, or planes used to generate operation locations", GH_ParamAccess.list);
            pManager.AddTextParameter("Operation Type", "O", "Type of operation to be added", GH_ParamAccess.list);
            pManager.AddNumberParameter("Tolerance", "T", "Intersection Tolerance", GH_ParamAccess.list);
            // The tolerance list is optional; when it is empty, the active project's distance
            // tolerance fills in at solve time.
            pManager[3].Optional = true;
            // When either condition input is left empty, its goo Value stays null and is replaced
            // below by a TrueCondition that accepts everything.
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Optional member condition to determine which members are included. If ommitted, all assembly members will be included.", GH_ParamAccess.item);
            pManager[4].Optional = true;
            pManager.AddParameter(new Condition_Param<MemberOperationPair>(), "Member-Operation Condition", "C", "Optional member-operation pair condition to determine which operations should be allowed. If ommited, all operations will be kept.", GH_ParamAccess.item);
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var structureGoo = new GH_Structure();
            var geometryList = new List<object>();
            var operationList = new List<string>();
            var toleranceList = new List<double>();
            var memberCondition = new GH_Condition<Member>();
            var operationCondition = new GH_Condition<MemberOperationPair>();
            if (!DA.GetData(0, ref structureGoo)) return;
            if (!DA.GetDataList(1, geometryList)) return;
            if (!DA.GetDataList(2, operationList)) return;
            DA.GetDataList(3, toleranceList);
            DA.GetData(4, ref memberCondition);
            DA.GetData(5, ref operationCondition);

            var newStructure = structureGoo.Value.DuplicateStructure();
            // If either list is empty, there is nothing to pair, so the unmodified copy is passed
            // through.
            if (geometryList.Count == 0 || operationList.Count == 0)
            {
                DA.SetData(0, new GH_Structure(newStructure));
                return;
            }

            // The single fallback entry means the index clamp below always finds a tolerance.
            if (toleranceList.Count == 0)
                toleranceList.Add(RenraNexProject.ActiveProject.DistanceTolerance);
            var operationGenerators = new List<IntersectorOperationGenerator>();
            // The loop runs to the longest of the geometry and operation lists, and each index is
            // clamped to its list's last item. For example, with 3 geometries, 1 operation type
            // and 2 tolerances, the loop runs i = 0..2. At i = 2 it uses operation 0, tolerance 1
            // and geometry 2.
            int max = Math.Max(geometryList.Count,operationList.Count);
            for (int i = 0; i < max; i++)
            {
                // A new StudOperation is built for each index, so generators never share one
                // operation instance. Its force value is fixed at 0 and its source is Default.
                var operation = new StudOperation(
                    operationType: operationList[Math.Min(i, operationList.Count - 1)],
                    forceValue: 0,
                    operationSource: OperationSource.Default);
                double tol = toleranceList[Math.Min(i, toleranceList.Count - 1)];
                // Geometry that cannot be turned into an intersector is skipped with a warning,
                // and the remaining items still produce generators.
                if (IntersectorConverter.TryConvert(geometryList[Math.Min(i, geometryList.Count - 1)], tol, out var intersector))
                {
                    operationGenerators.Add(new IntersectorOperationGenerator(
                        operation,
                        intersector)
                    {
                        MemberCondition = memberCondition.Value ?? new STUDIO.Core.Conditions.TrueCondition<Member>(),
                        OperationCondition = operationCondition.Value ?? new STUDIO.Core.Conditions.TrueCondition<MemberOperationPair>()
                    });
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some of the provided geometry were not valid intersectors.");
                }
            }
            // All generators execute against the one duplicated structure, one after another in
            // the order they were built.
            foreach (var generator in operationGenerators)
            {
                generator.Execute(newStructure);
            }

            DA.SetData(0, new GH_Structure(newStructure));
        }
        protected override Bitmap Icon => RenraNexGHResources.AddOperation;
        public override Guid ComponentGuid => new Guid("3FC40F27-59C4-4F58-831F-C4070166C5EE");
    }
}
