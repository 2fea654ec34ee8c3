/*
 * Hidden component that adds punch operations to members of a copied structure wherever those
 * members meet the given geometry. Geometry, operation-type and tolerance lists are paired by
 * index. Each item becomes an AddOperation change, filtered by the optional member and
 * member-operation conditions, and all changes are applied together through a MembersProxy. Items
 * whose geometry cannot be converted to an intersector are skipped with a warning.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Operations;
using RenraNex.Structures;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members;
using STUDIO.GH.Params;
using STUDIO.Core.Conditions;
using RenraNex.Conditions.MemberOperation;
using Grasshopper.Kernel.Types;
using RenraNex.Changes.Members;
using RenraNex.Projects;
using STUDIO.Core.Changes.Abstractions;
using RenraNex.Changes.Structures;
using STUDIO.Core.Changes;
using RenraNex.Changes.Structures.Proxies;
namespace RenraNex.GH.Obsolete;

public class AddStudOperations_Component_OBSOLETE : STUDIOLicensedComponent
{
    public AddStudOperations_Component_OBSOLETE() : base("Add Stud Operations", "AddOps", "Adds a stud operation to members in an structure anywhere a member intersects the provided point, curve, or plane", "RenraNex", "05_Structures") { }
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        pManager.AddGeometryParameter("Geometry", "G", "Points, curves, or planes used to generate operation locations", GH_ParamAccess.list);
        pManager.AddTextParameter("Operation Type", "O", "Type of operation to be added", GH_ParamAccess.list);
        pManager.AddNumberParameter("Tolerance", "T", "Intersection Tolerance", GH_ParamAccess.list);
        // Inputs 3 to 5 are optional. pManager indexes follow registration order, so each Optional
        // flag must come after its parameter is added.
        pManager[3].Optional= true;
        pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Optional member condition to determine which members are included. If ommitted, all assembly members will be included.", GH_ParamAccess.item);
        pManager[4].Optional= true;
        pManager.AddParameter(new Condition_Param<MemberOperationPair>(), "Member-Operation Condition", "C", "Optional member-operation pair condition to determine which operations should be allowed. If ommited, all operations will be kept.", GH_ParamAccess.item);
        pManager[5].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        GH_Structure structureRef = new GH_Structure();
        List<object> geometries = new List<object>();
        List<string> operationTypes = new List<string>();
        List<double> tolerances = new List<double>();
        GH_Condition<Member> memberConditionRef = new GH_Condition<Member>();
        GH_Condition<MemberOperationPair> operationConditionRef = new GH_Condition<MemberOperationPair>();

        if (!DA.GetData(0, ref structureRef)) return;
        if (!DA.GetDataList(1, geometries)) return;
        if (!DA.GetDataList(2, operationTypes)) return;
        DA.GetDataList(3, tolerances);
        DA.GetData(4, ref memberConditionRef);
        DA.GetData(5, ref operationConditionRef);

        Structure structure = structureRef.Value.Duplicate();
        
        // With no geometry or no operation types, the copy is output unchanged.
        if (geometries.Count == 0 || operationTypes.Count == 0)
        {
            DA.SetData(0, new GH_Structure(structure));
            return;
        }
        
        // With no tolerances, the single project distance tolerance is used for every item.
        if (tolerances.Count == 0) tolerances.Add(RenraNexProject.ActiveProject.DistanceTolerance);

        List<IChange<Member>> changes = new List<IChange<Member>>();
        // The loop runs to the length of the longer of the geometry and type lists, and a list
        // whose index runs out keeps reusing its last item. Example: 3 geometries, 1 type and 2
        // tolerances give (g0,t0,tol0), (g1,t0,tol1) and (g2,t0,tol1).
        for (int i = 0, l = Math.Max(geometries.Count, operationTypes.Count); i < l; i++)
        {
            var operation = new Machine1dPunch(operationTypes[Math.Min(i, operationTypes.Count - 1)], 0, OperationSource.User, Guid.Empty);
            // Tolerances never set the loop count, so extra values in a longer tolerance list are
            // ignored.
            double tolerance = tolerances[Math.Min(i, tolerances.Count - 1)];
            // The same tolerance is used to convert the geometry and to build the AddOperation.
            if (IntersectorConverter.TryConvert(geometries[Math.Min(i, geometries.Count -1)], tolerance, out var intersector))
            {
                // A missing member-operation condition becomes a TrueCondition, so every pair
                // passes. The member condition is handed to When as is, even when it is null.
                changes.Add(new AddOperation(operation, intersector, tolerance) {OperationCondition = operationConditionRef?.Value ?? new TrueCondition<MemberOperationPair>() }.When(memberConditionRef?.Value));

            }
            else AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some of the provided geometry were not valid intersectors.");

        }
        
        
        // All changes are wrapped in one CompositeChange and applied once, through MembersProxy,
        // to the copy.
        new MembersProxy(new CompositeChange<Member>(changes)).Apply(structure);

        DA.SetData(0, new GH_Structure(structure));
    }

    protected override Bitmap Icon => RenraNexGHResources.AddOperation;
    public override Guid ComponentGuid => new Guid("3FC40F27-59C4-4F58-831F-C4070166C5EE");
}
