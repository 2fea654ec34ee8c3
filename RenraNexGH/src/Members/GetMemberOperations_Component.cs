/*
 * Lists the operations on one member as points on its axis, with a matching list of names,
 * filtered by three source flags held in fields. The flags are switched from the component's
 * context menu. Each switch records an undo event and expires the solution, so SolveInstance
 * reruns with the new filter. Write saves the flags with the document and Read restores them.
 * Points and names are both projected from one sorted list, so item i of each output describes the
 * same operation.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Operations;
using System.Drawing;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Members
{
    public class GetMemberOperations_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Each flag admits operations whose OperationSource is the matching enum value. All three
        /// start on, so a new component reports operations from every listed source.
        /// </summary>
        private bool ConnectionOperations = true;
        private bool MemberOperations = true;
        private bool UserOperations = true;

        public GetMemberOperations_Component()
          : base("Get Member Operations", "MemOps", "Get the location and name of a member's operations", "RenraNex", "01_Members")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member to get operations of", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Locations of operations", GH_ParamAccess.list);
            pManager.AddTextParameter("Names", "N", "Names of operations", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Member ghMember = new GH_Member();
            if (!DA.GetData(0, ref ghMember)) { return; }
            var member = ghMember.Value;

            // The allowed sources are gathered into a list that the Where clause tests against.
            // With every flag off the list is empty, and both outputs are empty lists.
            var sources = new List<OperationSource>();
            if (ConnectionOperations) { sources.Add(OperationSource.Connection); }
            if (MemberOperations) { sources.Add(OperationSource.Member); }
            if (UserOperations) { sources.Add(OperationSource.User); }

            // Location is later passed to PointAtParameter on the member axis, so the sort orders
            // operations along the axis parameter; locations 3, 1, 2 come out as 1, 2, 3.
            var opps = member.Operations
                .Where(o => sources.Contains(o.OperationSource))
                .OrderBy(o => o.Location).ToList();

            DA.SetDataList(0, opps.Select(o => member.Axis.PointAtParameter(o.Location).ToRhinoPoint3d()));
            DA.SetDataList(1, opps.Select(o => o.Name));
        }

        /// <summary>
        /// Dispatches on the menu item's text, which must equal the strings passed to
        /// Menu_AppendItem below. Text matching none of them still records an undo and re-solves
        /// without changing a flag.
        /// </summary>
        protected void CTHandler(object sender, EventArgs e)
        {
            var menuItem = sender as System.Windows.Forms.ToolStripMenuItem;
            // The undo event is recorded before the flag flips, so undo returns to the previous
            // filter.
            this.RecordUndoEvent(menuItem.Text);
            if (menuItem.Text == "ConnectionOperations")
            { ConnectionOperations = !ConnectionOperations; }
            else if (menuItem.Text == "MemberOperations")
            { MemberOperations = !MemberOperations; }
            else if (menuItem.Text == "UserOperations")
            { UserOperations = !UserOperations; }
            // Expiring with true makes Grasshopper recompute, so the outputs reflect the new
            // filter straight away.
            this.ExpireSolution(true);
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            // The last argument draws the check mark from the current flag, so the menu always
            // shows the live filter state.
            GH_DocumentObject.Menu_AppendItem(menu, "ConnectionOperations", new EventHandler(this.CTHandler), true, ConnectionOperations);
            GH_DocumentObject.Menu_AppendItem(menu, "MemberOperations", new EventHandler(this.CTHandler), true, MemberOperations);
            GH_DocumentObject.Menu_AppendItem(menu, "UserOperations", new EventHandler(this.CTHandler), true, UserOperations);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // These keys must stay identical to the ones Read looks up, or saved settings will not
            // come back.
            writer.SetBoolean("ConnectionOperations", ConnectionOperations);
            writer.SetBoolean("MemberOperations", MemberOperations);
            writer.SetBoolean("UserOperations", UserOperations);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            ConnectionOperations = reader.GetBoolean("ConnectionOperations");
            MemberOperations = reader.GetBoolean("MemberOperations");
            UserOperations = reader.GetBoolean("UserOperations");
            return base.Read(reader);
        }

        protected override Bitmap Icon => RenraNexGHResources.GetStudOperations;

        public override Guid ComponentGuid
        {
            get { return new Guid("383971D5-DF32-4221-9462-2A28EC8F3D24"); }
        }
    }
}
