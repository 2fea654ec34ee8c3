/*
 * Grasshopper component that builds a member table column from one named attribute key.
 * MemberColumnComponentBase registers the shared hidden Name input and the Column output. It calls
 * GetColumn during solving and applies any supplied name to the result.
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
    public class AttributeColumn_Component
        : MemberColumnComponentBase
    {
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid($"c33688e9-3950-44cf-9e8c-d9fe40fffdd0");

        public AttributeColumn_Component()
            : base(
                 "Member Attribute Column"
                , "Attr"
                , "Column of member attribute"
                , "RenraNex"
                , "06_IO") { }

        protected override void RegisterColumnInputParams(ParamRegistry registry)
        {
            registry.AddText("Key", "K", "Attribute key");
        }

        protected override ITableColumn<Member, MemberScheduleArgs> GetColumn(ParamAccess access)
        {
            var key = access.Text("Key").Get();

            // A failed read of the required Key input leaves errors on the access object.
            // Returning null makes the base SolveInstance stop before it sets any output, so no
            // column with an empty key is produced.
            if (access.HasErrors)
                return null;

            return new AttributeColumn(key);
        }
    }
}
