/*
 * Component that produces a table column of row indices, counting from a start value the user
 * chooses. It supplies only the start input and the column construction. Name handling and output
 * wrapping come from MemberColumnComponentBase.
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
    public class IndexColumn_Component
        : MemberColumnComponentBase
    {
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid($"973cfdbc-d37b-433e-aa93-a631b4727724");

        public IndexColumn_Component()
            : base(
                 "Index Column"
                , "Index"
                , "Creates the index of each row in the table"
                , "RenraNex"
                , "06_IO") { }

        protected override void RegisterColumnInputParams(ParamRegistry registry)
        {
            // Optional with a default of 1, so an unconnected S input still lets the component
            // solve.
            registry.AddInteger("Start Index", "S", "Start index")
                .Optional()
                .WithDefault(1);
        }

        protected override ITableColumn<Member,MemberScheduleArgs> GetColumn(ParamAccess access)
        {
            // Or(1) repeats the registered default so the column still gets a start value when the
            // input holds nothing. For example, leaving S empty gives IndexColumn(1), and wiring 0
            // gives IndexColumn(0).
            var startIndex = access.Integer("Start Index").Or(1);

            return new IndexColumn(startIndex);
        }
    }
}
