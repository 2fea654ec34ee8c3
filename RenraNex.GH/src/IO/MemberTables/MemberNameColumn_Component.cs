/*
 * Component that outputs a member name column; it adds no inputs of its own, so the column is
 * configured only through the hidden Name input that MemberColumnComponentBase registers.
 */
using Grasshopper.Kernel;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.GH.Components.Keyed;
using RenraNex.Members;
using RenraNex.GH.Core.Resources;
using System;
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.IO.Export.Schedules.Members;

namespace RenraNex.GH.IO.MemberTables
{
    public class MemberNameColumn_Component
        : MemberColumnComponentBase
    {
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid($"d3b3e407-2805-42c7-8d04-36cde23db319");

        public MemberNameColumn_Component()
            : base(
                 "Member Name Column"
                , "Name"
                , "Column of member name"
                , "RenraNex"
                , "06_IO") { }

        protected override ITableColumn<Member, MemberScheduleArgs> GetColumn(ParamAccess access)
        {
            // A new column instance is made on each solve, so the Name the base class may assign
            // touches only this solution's column.
            return new MemberNameColumn();
        }
    }
}
