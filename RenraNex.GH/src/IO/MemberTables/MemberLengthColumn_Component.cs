/*
 * Component that yields a member length column whose values are shaped by a format string,
 * defaulting to "FI16". It adds only the Format input. MemberColumnComponentBase supplies the Name
 * input, the Column output and the call order.
 */
using Grasshopper.Kernel;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.GH.Components.Keyed;
using RenraNex.Members;
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.GH.Core.Resources;
using System;
using RenraNex.IO.Export.Schedules.Members;

namespace RenraNex.GH.IO.MemberTables
{
    public class MemberLengthColumn_Component
        : MemberColumnComponentBase
    {
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid($"7efff74c-f8bc-44b5-9138-a4e3e7f9b08b");

        public MemberLengthColumn_Component()
            : base(
                 "Member Length Column"
                , "Length"
                , "Column of member length"
                , "RenraNex"
                , "06_IO") { }

        protected override void RegisterColumnInputParams(ParamRegistry registry)
        {
            // The text is handed unchanged to MemberLengthColumn, which decides how the pattern is
            // interpreted.
            registry.AddText("Format", "F", "Length formatting string (e.g. '0.00' for two decimal places, 'FI32' for feet inches rounded to 32nd)")
                .Optional()
                .WithDefault("FI16");
        }

        protected override ITableColumn<Member, MemberScheduleArgs> GetColumn(ParamAccess access)
        {
            // Or("FI16") mirrors the registered default, so an empty F input still yields the same
            // format as an unconnected one.
            var format = access.Text("Format").Or("FI16");

            return new MemberLengthColumn(format);
        }
    }
}
