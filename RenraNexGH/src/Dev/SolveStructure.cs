/*
 * Builds a constraint-solved structure from input members and optional connections, member types,
 * connection types, assemblies and a name, then exposes the solver's recorded steps for
 * inspection. SolveInstance gathers the inputs and feeds them to one StructureBuilder in a fixed
 * sequence: name, member types, members, connection types, connections, assemblies. It then calls
 * GetStructure, which returns the structure together with a SolverStateRecorder.
 * ConvertStepsToDataTrees turns the recorded steps into three trees that share the same
 * {step;variable} paths, so branches line up across the Variables, Domains and IsAssigned outputs.
 * Any exception from building or conversion becomes a warning rather than an error.
 */
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Structures;
using STUDIO.Core.Algorithms.Csp;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.Core.Algorithms.Csp.State;
using STUDIO.RhinoCommon.Extensions;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Dev
{
    /// <summary>
    /// Development component that runs the structure solver from Grasshopper and shows its state
    /// step by step.
    /// </summary>
    public class SolveStructure : STUDIOLicensedComponent
    {
        public SolveStructure()
          : base
          (
            "Solve Structure",
            "Structure",
            "Create a structure and solve for member constraints",
            category: "RenraNex",
            subcategory: "Dev"
          )
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Only Members (index 0) is required; inputs 1 to 5 are marked optional, and SolveInstance
        /// ignores whether they return data.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Members", "M", "Member to solve for", GH_ParamAccess.list);
            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Pre-generated Connections", GH_ParamAccess.list);
            pManager[1].Optional = true;
            pManager.AddParameter(new MemberType_Param(), "Member Types", "MT", "Allowed member types for this structure", GH_ParamAccess.list);
            pManager[2].Optional = true;
            pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Allowed connection types for this structure. Stud ConnectionOperations and Handshake connections included by default.", GH_ParamAccess.list);
            pManager[3].Optional = true;
            pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);
            pManager[4].Optional = true;
            // When Name is not supplied, the structure is named "S", the default set in
            // SolveInstance.
            pManager.AddTextParameter("Name", "N", "Name of the structure", GH_ParamAccess.item);
            pManager[5].Optional = true;
        }

        /// <summary>
        /// Outputs 1 to 3 are trees filled together, so a given path refers to the same solver
        /// variable in each of them.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Constraint-solved Structure", GH_ParamAccess.item);
            // Each variable is identified by a Guid: the Id of its member, or of the identifiable
            // object behind it.
            pManager.AddParameter(new Guid_Param(), "Variables", "V", "Variables", GH_ParamAccess.tree);
            pManager.AddGenericParameter("Domains", "D", "Domains", GH_ParamAccess.tree);
            pManager.AddBooleanParameter("IsAssigned", "A", "Assigned", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //input
            var memberWrappers = new List<GH_Member>();
            var connectionWrappers = new List<GH_Connection>();
            var memberTypeWrappers = new List<GH_MemberType>();
            var connectionTypeWrappers = new List<GH_ConnectionType>();
            var assemblyWrappers = new List<GH_Assembly>();
            string name = "S";

            // Members are the only input whose absence stops the solve; no outputs are set in that
            // case.
            if (!DA.GetDataList(0, memberWrappers)) return;
            DA.GetDataList(1, connectionWrappers);
            DA.GetDataList(2, memberTypeWrappers);
            DA.GetDataList(3, connectionTypeWrappers);
            DA.GetDataList(4, assemblyWrappers);
            DA.GetData(5, ref name);

            //def
            if (memberWrappers.Count < 1)
                return;

            StructureBuilder structureBuilder = new StructureBuilder();
            structureBuilder.SetStructureName(name);

            //add memberTypes
            var newMemberTypes = memberTypeWrappers.Select(g => g.Value).ToList();
            // Keyed by member type name: the first type with a given name is kept and each later
            // one triggers a warning. The builder has already received the full list, so
            // duplicates are reported but not removed.
            Dictionary<string, IMemberType> memberTypesDict = new Dictionary<string, IMemberType>();
            if (newMemberTypes.Count > 0)
            {
                //user member types
                structureBuilder.AddMemberTypes(newMemberTypes);
                foreach (var mt in newMemberTypes)
                {
                    if (memberTypesDict.ContainsKey(mt.Name))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Multiple member types with the same name detected.");
                    else
                        memberTypesDict[mt.Name] = mt;
                }
            }

            //add members
            var members = new List<Member>();
            foreach (var m_wrap in memberWrappers)
            {
                Member member = m_wrap.Value.Duplicate();
                members.Add(member);
            }
            structureBuilder.AddMembers(members);

            //add connectionTypes
            var connTypes = connectionTypeWrappers.Select(g => g.Value);
            // Connection types are passed even when the list is empty, whereas connections and
            // assemblies below are added only when at least one is present.
            structureBuilder.AddConnectionTypes(connTypes);

            //add connections
            var connections = connectionWrappers
                .Select(c => c.Value)
                .ToList();
            if (connections.Count > 0)
                structureBuilder.AddConnections(connections);

            //add assemblies
            var assemblies = assemblyWrappers
                .Select(g => g.Value)
                .ToList();
            if (assemblies.Count > 0)
                structureBuilder.AddAssemblies(assemblies);

            //output
            try
            {
                SolverStateRecorder solverStateRecorder;
                // Building and solving happen inside GetStructure, which also hands back the
                // recorder holding each solver step; an exception here skips every output.
                var structure = structureBuilder.GetStructure(out solverStateRecorder);

                // The structure is set before conversion, so if ConvertStepsToDataTrees throws,
                // output 0 keeps its value while the three trees are not set.
                DA.SetData(0, new GH_Structure(structure));
                ConvertStepsToDataTrees(solverStateRecorder.Steps, out var variableTree, out var domainTree, out var isAssignedTree);

                DA.SetDataTree(1, variableTree);
                DA.SetDataTree(2, domainTree);
                DA.SetDataTree(3, isAssignedTree);
            }
            catch (Exception e)
            {
                // Failures surface only as a warning carrying the exception message; the component
                // does not rethrow.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Create structure failed. " + e.Message);
            }
        }

        /// <summary>
        /// Fills three trees at path {stepIndex; varIndex}; for example, the fourth variable of
        /// step 2 goes to {2;3} in every tree. Variables and IsAssigned get exactly one item per
        /// path. Domains gets a null for an empty domain, or the single chosen value for an
        /// assigned member type, connection type or vector. In every other case it gets one item
        /// per matching domain value.
        /// </summary>
        private void ConvertStepsToDataTrees(
          List<StateStep> steps,
          out GH_Structure<GH_Guid> variableTree,
          out GH_Structure<IGH_Goo> domainTree,
          out GH_Structure<GH_Boolean> isAssignedTree)
        {
            variableTree = new GH_Structure<GH_Guid>();
            domainTree = new GH_Structure<IGH_Goo>();
            isAssignedTree = new GH_Structure<GH_Boolean>();

            for (int stepIndex = 0; stepIndex < steps.Count; stepIndex++)
            {
                var step = steps[stepIndex];
                for (int varIndex = 0; varIndex < step.Variables.Count; varIndex++)
                {
                    var path = new GH_Path(stepIndex, varIndex);
                    var variable = step.Variables.ElementAt(varIndex);
                    bool isAssigned = step.Assignment.IsAssigned(variable);

                    // A (Member, MemberSegment) variable reports its member's Id, so several
                    // segment variables of one member share a Guid; any other variable object is
                    // read as Identifiable.
                    variableTree.Append(new GH_Guid((variable.VariableObject is ValueTuple<Member, MemberSegment> segmentObject ? segmentObject.Item1 : variable.VariableObject as STUDIO.Core.Utility.Interfaces.Identifiable).Id), path);
                    isAssignedTree.Append(new GH_Boolean(isAssigned), path);

                    // An empty domain still gets a null item, so the Domains tree has a branch at
                    // every path the other two trees have.
                    if (variable.Domain.Count == 0)
                    {
                        domainTree.Append(null, path);
                        continue;
                    }

                    // The kind of domain is decided by its first element only; in the unassigned
                    // loops, elements of another type are skipped.
                    if (variable.Domain[0] is IMemberType)
                    {
                        if (isAssigned)
                        {
                            // Once a variable is assigned, only the chosen value is output instead
                            // of the domain.
                            var memberType = (IMemberType)step.Assignment.GetValue(variable);
                            domainTree.Append(new GH_MemberType(memberType), path);
                        }
                        else
                        {
                            foreach (var domainObject in variable.Domain)
                            {
                                if (domainObject is IMemberType memberType)
                                {
                                    domainTree.Append(new GH_MemberType(memberType), path);
                                }
                            }
                        }
                    }
                    else if (variable.Domain[0] is IConnectionType)
                    {
                        if (isAssigned)
                        {
                            var ct = (IConnectionType)step.Assignment.GetValue(variable);
                            domainTree.Append(new GH_ConnectionType(ct), path);
                        }
                        else
                        {
                            foreach (var domainObject in variable.Domain)
                            {
                                if (domainObject is IConnectionType ct)
                                {
                                    domainTree.Append(new GH_ConnectionType(ct), path);
                                }
                            }
                        }
                    }
                    else if (variable.Domain[0] is STUDIO.Core.Geometry.Vector3d)
                    {
                        if (isAssigned)
                        {
                            var v = (STUDIO.Core.Geometry.Vector3d)step.Assignment.GetValue(variable);
                            // Core vectors are converted to Rhino vectors so Grasshopper can
                            // display them.
                            domainTree.Append(new GH_Vector(v.ToRhinoVector3d()), path);
                        }
                        else
                        {
                            foreach (var domainObject in variable.Domain)
                            {
                                if (domainObject is STUDIO.Core.Geometry.Vector3d v)
                                {
                                    domainTree.Append(new GH_Vector(v.ToRhinoVector3d()), path);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Domains of any other type are wrapped as plain objects and listed in
                        // full, whether or not the variable is assigned.
                        foreach (var domainObject in variable.Domain)
                        {
                            domainTree.Append(new GH_ObjectWrapper(domainObject), path);
                        }
                    }
                }
            }
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("874a98bd-de61-4aaf-a573-ba1b39864de1");
    }
}
