/*
 * Grasshopper component that looks up a list of IDs in one structure and outputs, for each ID, the
 * matching member, connection or assembly as Grasshopper data. Each ID is tried against the
 * members first, then the connections, then the assemblies, and the first TryGet that succeeds
 * decides the wrapper type. The output has one entry per input ID in the same order, with null
 * where no collection holds the ID, so each result can be matched back to its ID by position.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;


namespace RenraNex.GH.Structures.Utility
{
    public class GetObjectByID_Component : STUDIOLicensedComponent
    {
        public GetObjectByID_Component()
            : base("Get Structure Objects By ID", "ObjByID", "Get a Member, Connection, or Assembly by its ID",
                  "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure to get object from", GH_ParamAccess.item);
            pManager.AddParameter(new Guid_Param(), "ID", "ID", "IDs of objects", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "Objects", "O", "RenraNex Objects", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure gh_Structure = new GH_Structure();

            List<Guid> ids = new List<Guid>();

            if (!DA.GetData(0, ref gh_Structure)) { return; }
            if (!DA.GetDataList(1, ids)) { return; }

            var structure = gh_Structure.Value;

            // A list of IGH_Goo lets wrappers of different types and null placeholders share one
            // output list.
            List<IGH_Goo> value_out = new List<IGH_Goo>();

            // A repeated ID is looked up again each time, so it gives repeated entries in the
            // output.
            foreach (var id in ids)
            {
                // Because of this order, an ID found in more than one collection is returned only
                // as the member or, failing that, the connection.
                if(structure.Members.TryGet(id, out Member member))
                {
                    value_out.Add(new GH_Member(member));
                }
                else if(structure.Connections.TryGet(id, out Connection connection))
                {
                    value_out.Add(new GH_Connection(connection));
                }
                else if(structure.Assemblies.TryGet(id, out IAssembly assembly))
                {
                    value_out.Add(new GH_Assembly(assembly));
                }
                else
                {
                    // The null keeps positions aligned; for example, IDs [a, b, c] where only c is
                    // an assembly give [null, null, assembly].
                    value_out.Add(null);
                }
            }

            DA.SetDataList(0, value_out);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("1C592593-D940-4F06-B2CC-52DCFD0A3672");
    }
}
