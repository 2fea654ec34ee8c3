/*
 * Builds one structure from Grasshopper inputs through a StructureBuilder and outputs it. Members
 * are required, while connections, member types, connection types, assemblies and a name are
 * optional. SolveInstance reads all inputs and sets the name. It then feeds member types, members,
 * connection types, connections and assemblies to the builder in that order before calling
 * GetStructure. Duplicate member-type names raise a warning, and an exception from GetStructure
 * becomes a warning with no output set.
 */
#region Using Directives
using STUDIO.GH.Components;

using System;
using System.Collections.Generic;
using System.Linq;

using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

#endregion

namespace RenraNexGH.Structures
{
    public class CreateStructure_Component : STUDIOLicensedComponent
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public CreateStructure_Component() : base("Create Structure", "Structure", "Create a structure and solve for member constraints", "RenraNex", "05_Structures") { }

        /// <summary>
        /// Exposure
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.primary;

        /// <summary>
        /// RegisterInputParams
        /// </summary>
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            //Inputs
            pManager.AddParameter(new Member_Param(), "Members", "M", "Member to solve for", Grasshopper.Kernel.GH_ParamAccess.list);
            // Inputs at indices 1 to 5 must keep this order, because SolveInstance reads them by
            // index.
            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Pre-generated Connections", Grasshopper.Kernel.GH_ParamAccess.list);
            // Each Optional flag targets the parameter just added by its index, so these indices
            // must change if inputs are inserted or reordered.
            pManager[1].Optional = true;
            pManager.AddParameter(new MemberType_Param(), "Member Types", "MT", "Allowed member types for this structure", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager[2].Optional = true;
            pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Allowed connection types for this structure. Stud ConnectionOperations and Handshake connections included by default.", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager[3].Optional = true;
            pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager[4].Optional = true;
            // When this input is empty, the name stays at the default set in SolveInstance.
            pManager.AddTextParameter("Name", "N", "Name of the structure", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[5].Optional = true;
        }

        /// <summary>
        /// RegisterOutputParams
        /// </summary>
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            //Outputs
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Constraint-solved Structure", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        /// <summary>
        /// SolveInstance
        /// </summary>
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // Each list starts empty, so an optional input with no data leaves its list at zero
            // items.
            List<GH_Member> gh_Members = new List<GH_Member>();
            List<GH_Connection> gh_Connections = new List<GH_Connection>();
            List<GH_MemberType> gh_MemberTypes = new List<GH_MemberType>();
            List<GH_ConnectionType> gh_ConnectionTypes = new List<GH_ConnectionType>();
            List<GH_Assembly> gh_Assemblies = new List<GH_Assembly>();
            // Default name used when input 5 supplies nothing; an unconnected Name input yields a
            // structure named "S".
            string sName = "S";

            // Use the DA object to retrieve the data inside the first input parameter.
            // If the retieval fails (for example if there is no data) we need to abort.
            if (!DA.GetDataList(0, gh_Members)) return;
            // The return values are ignored because these inputs are optional; only the members
            // read above stops the solve when it fails.
            DA.GetDataList(1, gh_Connections) ;
            DA.GetDataList(2, gh_MemberTypes);
            DA.GetDataList(3, gh_ConnectionTypes);
            DA.GetDataList(4, gh_Assemblies);
            DA.GetData(5, ref sName);

            //if no members, return
            if (gh_Members.Count < 1) return;
            
            //Create new structure
            StructureBuilder builder = new StructureBuilder();
            // The name is set before any content is added to the builder.
            builder.SetStructureName(sName);

            //First add member types
            List<IMemberType> memTypes = gh_MemberTypes.Select(g => g.Value).ToList();
            // Keyed by member type name and used only to detect duplicate names.
            Dictionary<string, IMemberType> memberTypesDict = new Dictionary<string, IMemberType>();
            // With no member types given, neither the builder call nor the duplicate check runs.
            if (memTypes.Count > 0)
            {
                // The builder receives the full list, duplicates included; the dictionary below
                // does not filter what is added.
                builder.AddMemberTypes(memTypes);

                foreach (IMemberType memType in memTypes)
                {
                    // The first type with a given name is kept in the dictionary, and each later
                    // one with that name adds a warning. Example: types named X, Y, X give one
                    // warning.
                    if (memberTypesDict.ContainsKey(memType.Name))
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Multiple member types with the same name detected.");
                    else
                        memberTypesDict[memType.Name] = memType;
                }
            }
            //Add members
            List<Member> memberList = new List<Member>();
            foreach(GH_Member ghMember in gh_Members)
            {
                // The builder gets what Duplicate returns for each input member rather than the
                // goo's own Value instance.
                Member m = ghMember.Value.Duplicate();
                memberList.Add(m);
            }
            
            // Members are added after member types, so the types are already in the builder when
            // members arrive.
            builder.AddMembers(memberList);

            //Add connection types
            IEnumerable<ConnectionType> connTypes = gh_ConnectionTypes.Select(g => g.Value);
            // Called even with an empty sequence, unlike connections and assemblies, which are
            // only added when their lists are non-empty.
            builder.AddConnectionTypes(connTypes);

            //Add connections
            List<Connection> connList = gh_Connections.Select(c => c.Value).ToList();
            // Connections are added after members and connection types in the builder call order.
            if (connList.Count > 0)
                builder.AddConnections(connList);

            //Add assemblies
            List<IAssembly> assemList = gh_Assemblies.Select(g => g.Value).ToList();
            // Skipped when no assemblies are connected.
            if (assemList.Count > 0)
                builder.AddAssemblies(assemList);

            //Attempt to build structure

            try
            {
                // Building happens in GetStructure, and output 0 is only set when it returns
                // without throwing.
                Structure structure = builder.GetStructure();
                DA.SetData(0, new GH_Structure(structure));
            }
            catch(Exception e)
            {
                // The exception message is appended to the warning, and output 0 stays unset for
                // this solve.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Create structure failed. " + e.Message);
            }
         
        }

        /// <summary>
        /// Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("584dca7f-aad6-4948-89ae-66be8cbd67ee");

    }
}
