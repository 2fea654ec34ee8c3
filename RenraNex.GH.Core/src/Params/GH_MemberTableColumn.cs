/*
 * Wraps an ITableColumn typed over Member and MemberScheduleArgs so columns can be passed between
 * components; it is valid only while a column is held and defines no conversions of its own.
 */
using Grasshopper.Kernel.Types;
using RenraNex.IO.Export.Schedules.Members;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using RenraNex.Members;

namespace RenraNex.GH.Core.Params
{
    public class GH_MemberTableColumn : GH_Goo<ITableColumn<Member, MemberScheduleArgs>>
    {
        #region Properties
        public override bool IsValid => Value is not null;
        public override string TypeName => "Member Table Column";
        public override string TypeDescription => "Member Table Column";
        #endregion

        #region Constructors
        public GH_MemberTableColumn() { }
        public GH_MemberTableColumn(ITableColumn<Member, MemberScheduleArgs> column) { Value = column; }
        #endregion

        #region Methods
        /// <summary>
        /// Duplicate hands the same column instance to the new wrapper.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_MemberTableColumn(Value);
        public override string? ToString() => Value.ToString();
        #endregion
    }
}
