/*
 * Grasshopper component that builds a structure from a required list of members and optional
 * connections, member types, connection types, assemblies and a name. It unwraps each input, drops
 * null wrappers or values, and adds them to a StructureBuilder in a fixed sequence before setting
 * the name. It then asks the builder for the finished structure. GetStructure is the step guarded
 * against exceptions, and a failure becomes a warning on the component with no output instead of
 * an error that stops the solution.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Permissions;

namespace RenraNex.GH.Structures.Main
{
    public class CreateStructure_Component 
        : STUDIOLicensedComponent
    {
        public CreateStructure_Component()
            : base("Create Structure", "Structure", "Create a structure and solve for member constraints",
                          "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Members", "M", "Member to solve for", GH_ParamAccess.list);
            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Pre-generated Connections", GH_ParamAccess.list);
            pManager.AddParameter(new MemberType_Param(), "Member Types", "MT", "Allowed member types for this structure", GH_ParamAccess.list);
            pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Allowed connection types for this structure.", GH_ParamAccess.list);
            pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "N", "Name of the structure", GH_ParamAccess.item);

            // Only the members input is required; the other five inputs may be left with no data.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Constraint-solved Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_Member> ghMembers = new List<GH_Member>();
            List<GH_Connection> ghConnections = new List<GH_Connection>();
            List<GH_MemberType> ghMemberTypes = new List<GH_MemberType>();
            List<GH_ConnectionType> ghConnectionTypes = new List<GH_ConnectionType>();
            List<GH_Assembly> ghAssemblies = new List<GH_Assembly>();
            // This value is kept when the Name input has no data, because GetData is not checked
            // and leaves the variable as it was.
            string structureName = "S";

            // Without members the solve stops with no output, while the optional lists simply stay
            // empty when their inputs have no data.
            if (!DA.GetDataList(0, ghMembers)) { return; }
            DA.GetDataList(1, ghConnections);
            DA.GetDataList(2, ghMemberTypes);
            DA.GetDataList(3, ghConnectionTypes);
            DA.GetDataList(4, ghAssemblies);

            DA.GetData(5, ref structureName);

            // Members, connections and assemblies reach the builder through their Duplicate
            // results, whereas member and connection types are passed as the incoming instances.
            // The null-conditional chain turns a null wrapper or value into null, which OfType
            // then drops. These queries are deferred, so Duplicate runs when the builder
            // enumerates them, not at this line.
            var members = ghMembers.Select(g => g?.Value?.Duplicate()).OfType<Member>();
            var connections = ghConnections.Select(g => g?.Value?.Duplicate()).OfType<Connection>();
            var memberTypes = ghMemberTypes.Select(g => g?.Value).OfType<IMemberType>();
            var connectionTypes = ghConnectionTypes.Select(g => g?.Value).OfType<IConnectionType>();
            var assemblies = ghAssemblies.Select(g => g?.Value?.Duplicate()).OfType<IAssembly>();

            var structureBuilder = new StructureBuilder();

            structureBuilder.AddMembers(members);
            structureBuilder.AddConnections(connections);
            structureBuilder.AddMemberTypes(memberTypes);
            structureBuilder.AddConnectionTypes(connectionTypes);
            structureBuilder.AddAssemblies(assemblies);

            // The name is set after all content has been added and before GetStructure is called.
            structureBuilder.SetStructureName(structureName);

            try
            {
                // Exceptions thrown while the builder produces the structure are caught below, so
                // a bad combination of inputs does not reach Grasshopper as an unhandled error.
                var structure = structureBuilder.GetStructure();

                DA.SetData(0, new GH_Structure(structure));
            }
            catch (Exception ex)
            {
                // The exception message is appended to a fixed prefix and shown as a warning, and
                // output 0 stays unset for this solve.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Create structure failed. {ex.Message}");
            }
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("584dca7f-aad6-4948-89ae-66be8cbd67ee");
    }
}
