/*
 * Builds a structure from loose members plus optional connections, allowed member types, allowed
 * connection types, assemblies and a name. Members, connections and assemblies are passed through
 * Duplicate, while the type objects are passed as they are. Null wrappers or values are filtered
 * out along the way. Everything is fed into a StructureBuilder, and GetStructure produces the
 * result. Any exception from GetStructure becomes a warning and leaves the output empty.
 */
using Grasshopper.Kernel;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenraNex.Assemblies;

namespace RenraNexGH.Structures.Main
{
    public class CreateStructure_Component : STUDIOLicensedComponent
    {

        public CreateStructure_Component() : base("Create Structure", "Structure", "Create a structure and solve for member constraints", "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Members", "M", "Member to solve for", GH_ParamAccess.list);

            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Pre-generated Connections", GH_ParamAccess.list);
            // pManager indexes follow registration order, so 1 to 5 are connections, member types,
            // connection types, assemblies and name; reordering the Add calls means these indexes
            // and the DA indexes in SolveInstance must change too.
            pManager[1].Optional = true;

            pManager.AddParameter(new MemberType_Param(), "Member Types", "MT", "Allowed member types for this structure", GH_ParamAccess.list);
            pManager[2].Optional = true;

            pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Allowed connection types for this structure.", GH_ParamAccess.list);
            pManager[3].Optional = true;

            pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);
            pManager[4].Optional = true;

            pManager.AddTextParameter("Name", "N", "Name of the structure", GH_ParamAccess.item);
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Constraint-solved Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_Member> members = new List<GH_Member>();
            List<GH_Connection> connections = new List<GH_Connection>();
            List<GH_MemberType> mTypes = new List<GH_MemberType>();
            List<GH_ConnectionType> cTypes = new List<GH_ConnectionType>();
            List<GH_Assembly> assemblies = new List<GH_Assembly>();
            // GetData leaves the ref variable untouched when Name has no data, so "S" is the name
            // used in that case.
            string name = "S";

            // Members are the only input whose absence aborts the solve. The optional lists simply
            // stay empty when unconnected.
            if (!DA.GetDataList(0, members)) { return; }
            DA.GetDataList(1, connections);
            DA.GetDataList(2, mTypes);
            DA.GetDataList(3, cTypes);
            DA.GetDataList(4, assemblies);
            DA.GetData(5, ref name);

            // These LINQ queries are deferred, so the Duplicate calls run only when the builder
            // enumerates each sequence. OfType removes the nulls produced by ?. for missing
            // wrappers or values.
            var m = members.Select(g => g?.Value?.Duplicate()).OfType<Member>();
            var c = connections.Select(g => g?.Value?.Duplicate()).OfType<Connection>();
            // Member and connection types get no Duplicate call, unlike members, connections and
            // assemblies.
            var mt = mTypes.Select(g => g?.Value).OfType<IMemberType>();
            var ct = cTypes.Select(g => g?.Value).OfType<IConnectionType>();
            var ass = assemblies.Select(g => g?.Value?.Duplicate()).OfType<IAssembly>();

            // The Add and Set calls on the builder run outside the try, so only exceptions thrown
            // by GetStructure are turned into warnings.
            StructureBuilder structureBuilder = new StructureBuilder();

            structureBuilder.AddMembers(m);
            structureBuilder.AddConnections(c);
            structureBuilder.AddMemberTypes(mt);
            structureBuilder.AddConnectionTypes(ct);
            structureBuilder.AddAssemblies(ass);
            structureBuilder.SetStructureName(name);

            try
            {
                Structure structure = structureBuilder.GetStructure();

                DA.SetData(0, new GH_Structure(structure));
            }
            catch (Exception ex)
            {
                // On failure the message is a Warning rather than an Error, and the output
                // parameter is left without data.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Create structure failed. {ex.Message}");
            }
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("584dca7f-aad6-4948-89ae-66be8cbd67ee");
    }
}
