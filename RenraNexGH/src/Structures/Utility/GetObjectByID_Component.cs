/*
 * Grasshopper component that looks up a list of Ids in one structure and returns the matching
 * member, connection or assembly for each. SolveInstance walks the Ids in input order, tries the
 * structure's members, then its connections, then its assemblies, and appends one entry per Id,
 * null when nothing matches, so the output list always has the same length and order as the Id
 * list.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.IO;
using RenraNex.Structures;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using GH_IO.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Printing;
using GH_IO.Types;
using System.DirectoryServices;
using RenraNex.Members;
using System.Security.Policy;
using System.Security.Cryptography;
using STUDIO.Core.Objects;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using Rhino;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexGH.Structures.Utility
{
    public class GetObjectByID_Component : STUDIOLicensedComponent
    {
        public GetObjectByID_Component()
          : base("Get Structure Objects By ID", "ObjByID",
              "Get a Member, Connection, or Assembly by its ID",
              "RenraNex", "05_Structures")
        { }

        /// <summary>
        /// Places the component in the third exposure group of the 05_Structures panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure to get object from", GH_ParamAccess.item);
            // Ids are taken as a list, so one solve resolves the whole list against the same
            // structure.
            pManager.AddParameter(new Guid_Param(), "ID", "ID", "IDs of objects", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "Objects", "O", "RenraNex Objects", GH_ParamAccess.list);
        }

        /// <summary>
        /// The structure and the Id list are both required; if either read fails the solve returns
        /// with no output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure structure = new GH_Structure();
            List<Guid> guids = new List<Guid>();
            if (!DA.GetData(0, ref structure)) { return; }
            if (!DA.GetDataList(1, guids)) { return; }

            var str = structure.Value;

            // Holds IGH_Goo so members, connections and assemblies can share one output list.
            List<IGH_Goo> sobjsGoo = new List<IGH_Goo>();

            foreach (Guid guid in guids)
            {
                // Lookup order is members, connections, assemblies; the first collection that
                // holds the Id wins, so an Id present in more than one yields only the member or
                // connection.
                if (str.Members.TryGet(guid, out var member))
                {
                    sobjsGoo.Add(new GH_Member(member));
                }
                else if (str.Connections.TryGet(guid, out var connection))
                {
                    sobjsGoo.Add(new GH_Connection(connection));
                }
                else if (str.Assemblies.TryGet(guid, out var assembly))
                {
                    sobjsGoo.Add(new GH_Assembly(assembly));
                }
                else
                {
                    // A null placeholder keeps the output aligned with the input. Example: Ids
                    // [member, unknown, assembly] give [GH_Member, null, GH_Assembly]; a repeated
                    // Id gives a repeated entry.
                    sobjsGoo.Add(null);
                }
            }

            DA.SetDataList(0, sobjsGoo);
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Keep this GUID fixed so saved definitions still find the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("1C592593-D940-4F06-B2CC-52DCFD0A3672");
    }
}
