/*
 * Lists, as text, the connection IDs recorded on a member, one item per ID. The member is read
 * once, and each of its ConnectionIds is converted with ToString in stored order.
 */
using System;
using System.Linq;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using RenraNex.Exceptions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Tools;

using STUDIO.GH.Components;
using STUDIO.GH.Params;

namespace RenraNexGH.Members
{
    public class GetMemberConnections_Component : STUDIOLicensedComponent
    {
        #region Constructor
        public GetMemberConnections_Component()
          : base("Get Member Connections", "GetCon",
              "Get the IDs of connections a member is involved in", "RenraNex", "01_Members")
        { }
        #endregion

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        #region Params
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member to get operations of", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // List access gives one list per member, so a member with no connection IDs produces
            // an empty list.
            pManager.AddTextParameter("Connections", "C", "IDs of connections", GH_ParamAccess.list);
        }
        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Member gh_member = null;
            if (!DA.GetData(0, ref gh_member))
                return;

            var member = gh_member.Value;
            // Select is deferred, so each ToString runs when SetDataList enumerates the sequence
            // to store it.
            DA.SetDataList(0, member.ConnectionIds.Select(i => i.ToString()));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.GetStudOperations;

        public override Guid ComponentGuid => new Guid("0DEB99C7-C600-40AB-AA27-161E3CE955BA");
    }
}
