/*
 * Builds one stud-operation generator for each geometry and operation-type pair, then runs them
 * against a copy of the incoming structure, so a Machine1dPunch goes wherever a member meets the
 * converted intersector. SolveInstance reads the six inputs and pads the shorter lists by reusing
 * their last item. It converts each geometry to an IMemberIntersector at its matched tolerance.
 * Only after every generator is built does it execute them in list order on the duplicate.
 * Geometry that cannot be converted is skipped with a warning, and the rest still run.
 */
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members.DetailGenerators;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNexGH.Structures.Modify
{
    public class AddStudOperations_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public AddStudOperations_Component_OBSOLETE()
          : base("Add Stud Operations", "AddOps", "Adds a stud operation to members in an structure anywhere a member intersects the provided point, curve, or plane", "RenraNex", "05_Structures")
        {
        }

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while saved definitions still find
        /// it through ComponentGuid.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGeometryParameter("Geometry", "G", "Points, curves, or planes used to generate operation locations", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddTextParameter("Operation Type", "O", "Type of operation to be added", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddNumberParameter("Tolerance", "T", "Intersection Tolerance", Grasshopper.Kernel.GH_ParamAccess.list);
            // Tolerance may be left unconnected; SolveInstance then falls back to the active
            // project's distance tolerance.
            pManager[3].Optional = true;
            pManager.AddParameter(new Condition_Param<RenraNex.Members.Member>(), "Member Condition", "C", "Optional member condition to determine which members are included. If ommitted, all assembly members will be included.", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[4].Optional = true;
            pManager.AddParameter(new Condition_Param<RenraNex.Conditions.MemberOperation.MemberOperationPair>(), "Member-Operation Condition", "C", "Optional member-operation pair condition to determine which operations should be allowed. If ommited, all operations will be kept.", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // initialize input variables
            GH_Structure ghStructure = new GH_Structure();
            List<object> GeomList = new List<object>();
            List<string> OpTypeList = new List<string>();
            List<double> ToleranceList = new List<double>();
            GH_Condition<RenraNex.Members.Member> MemberCondition = new GH_Condition<RenraNex.Members.Member>();
            GH_Condition<RenraNex.Conditions.MemberOperation.MemberOperationPair> OperationCondition = new GH_Condition<RenraNex.Conditions.MemberOperation.MemberOperationPair>();

            // get input data
            if (!DA.GetData(0, ref ghStructure)) { return; }
            if (!DA.GetDataList(1, GeomList)) { return; }
            if (!DA.GetDataList(2, OpTypeList)) { return; }
            DA.GetDataList(3, ToleranceList);
            // Both condition inputs are optional, so their results are ignored; an unset condition
            // is replaced by a TrueCondition when the generators are built.
            DA.GetData(4, ref MemberCondition);
            DA.GetData(5, ref OperationCondition);

            // duplicate Structure object so we can modify it in place
            Structure structure = ((Structure)ghStructure.Value).Duplicate();

            // if missing inputs, return a duplicate structure
            if (GeomList.Count == 0 || OpTypeList.Count == 0)
            {
                DA.SetData(0, new GH_Structure(structure));
                return;
            }


            //if not connected, use default tolerance
            if (ToleranceList.Count == 0)
            {
                // With this one value in the list, the Math.Min indexing below always finds an
                // item, because every index clamps to Count - 1 = 0.
                ToleranceList.Add(RenraNexProject.ActiveProject.DistanceTolerance);
            }

            // initialize list of IntersectorOperationGenerators
            List<IntersectorOperationGenerator> generators = new List<IntersectorOperationGenerator>();

            // loop through specified operations points
            int opCount = Math.Max(GeomList.Count, OpTypeList.Count);
            // opCount is the longer of the geometry and operation-type lists, and each list is
            // indexed with Math.Min(i, Count - 1). Example: 3 geometries, the single type "A" and
            // tolerances {0.1, 0.2} give (g0, A, 0.1), (g1, A, 0.2), (g2, A, 0.2).
            for (int i = 0; i < opCount; i++)
            {

                // get operation type, default to last list item if list is too short
                string opType = OpTypeList[Math.Min(i, OpTypeList.Count - 1)];
                // A new operation is created on each pass, so every generator is built with its
                // own instance rather than a shared one.
                Machine1dPunch operation = new Machine1dPunch(opType, 0, RenraNex.Operations.OperationSource.Machine, System.Guid.Empty);

                // get tolerance, default to last list item if too short
                double tol = ToleranceList[Math.Min(i, ToleranceList.Count - 1)];

                // try to convert to IMemberIntersector
                if (IntersectorConverter.TryConvert(GeomList[Math.Min(i, GeomList.Count - 1)], tol, out RenraNex.Members.DetailGenerators.Intersectors.IMemberIntersector intersector))
                {
                    // add operation intersector generator
                    generators.Add(new IntersectorOperationGenerator(operation, intersector)
                    {
                        MemberCondition = MemberCondition.Value ?? new TrueCondition<RenraNex.Members.Member>(),
                        OperationCondition = OperationCondition.Value ?? new TrueCondition<RenraNex.Conditions.MemberOperation.MemberOperationPair>(),
                    });
                }
                else
                {
                    // The same message is raised for each geometry that fails, and the loop
                    // carries on so the convertible items still produce generators.
                    AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Warning, "Some of the provided geometry were not valid intersectors.");
                }
            }


            // do modifications
            foreach (IntersectorOperationGenerator generator in generators)
            {
                // All generators act on the same duplicate, one after another in the order they
                // were created.
                generator.Execute(structure);
            }

            //send the structure on
            DA.SetData(0, new GH_Structure(structure));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.AddOperation;

        /// <summary>
        /// Grasshopper matches saved components by this GUID, so changing it stops existing
        /// definitions from finding this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3FC40F27-59C4-4F58-831F-C4070166C5EE");
    }
}
