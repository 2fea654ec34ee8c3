/*
 * Lists the connection ids stored on a member as text. SolveInstance unwraps the Member and
 * converts each entry of ConnectionIds with ToString, so an empty collection yields an empty list
 * on the output.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.GH.Components;
using System.Linq;

namespace RenraNex.GH.Members
{
    public class GetMemberConnections_Component : STUDIOLicensedComponent
    {
        public GetMemberConnections_Component()
          : base("Get Member Connections", "GetCon", "Get the IDs of connections a member is involved in", "RenraNex", "01_Members") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member to get operations of", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // List access lets one member produce any number of connection ids on a single output.
            pManager.AddTextParameter("Connections", "C", "IDs of connections", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Member grasshopperMember = null;

            if (!DA.GetData(0, ref grasshopperMember))
                return;

            Member member = grasshopperMember.Value;
            // ToString runs lazily inside the Select as SetDataList walks the sequence, giving one
            // text item per id in collection order.
            DA.SetDataList(0, member.ConnectionIds.Select(c => c.ToString()));
        }
        protected override Bitmap Icon => RenraNexGHResources.GetStudOperations;
        public override Guid ComponentGuid => new Guid("0DEB99C7-C600-40AB-AA27-161E3CE955BA");
    }
}
