/*
 * Component that outputs a member quantity column. It registers no inputs of its own, so the only
 * setting is the optional hidden Name input from MemberColumnComponentBase.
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
    public class MemberQuantityColumn_Component
        : MemberColumnComponentBase
    {
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid($"a7fb9289-b419-4b96-b333-83fac4b51470");

        public MemberQuantityColumn_Component()
            : base(
                 "Member Quantity Column"
                , "Qty"
                , "Column of member quantity"
                , "RenraNex"
                , "06_IO") { }

        protected override ITableColumn<Member, MemberScheduleArgs> GetColumn(ParamAccess access)
        {
            // Never returns null, so the base SolveInstance always goes on to set the Column
            // output.
            return new MemberQuantityColumn();
        }
    }
}
