/*
 * Abstract base for components that each emit one member table column. Input and output
 * registration is sealed, so every subclass gets the hidden optional Name input and the Column
 * output first, then adds its own parameters through the virtual hooks. On solve it asks the
 * subclass for a column and applies the Name input if one is given. It then wraps the column as
 * GH_MemberTableColumn and finally lets the subclass fill any extra outputs.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.IO.Export.Schedules.Members;
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.Members;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.GH.Components.Keyed;

namespace RenraNex.GH.IO.MemberTables
{
    public abstract class MemberColumnComponentBase : KeyedComponent
    {
        /// <summary>
        /// Key that links the Name input registered below with the lookup in SolveInstance; both
        /// must use this same string.
        /// </summary>
        protected string ColumnNameKey => "Base_ColumnName";
        public MemberColumnComponentBase(string name, string nickname, string description, string category, string subcategory)
            : base(name, nickname, description, category, subcategory)
        {
        }

        protected virtual void RegisterColumnInputParams(ParamRegistry registry) { }

        protected abstract ITableColumn<Member, MemberScheduleArgs> GetColumn(ParamAccess access);

        protected virtual void RegisterColumnOutputParams(ParamRegistry registry) { }


        protected virtual void SetColumnOutputParams(ParamAccess access, ITableColumn<Member, MemberScheduleArgs> column) { }

        /// <summary>
        /// Sealed so no subclass can drop or reorder the shared Name input; subclass inputs are
        /// always appended after it.
        /// </summary>
        protected sealed override void RegisterInputSpecs(ParamRegistry registry)
        {
            registry.AddText("Name", "N", "Optional name for column")
                .WithKey(ColumnNameKey)
                .Optional()
                .Hidden();

            RegisterColumnInputParams(registry);
        }

        protected sealed override void RegisterOutputSpecs(ParamRegistry registry)
        {
            registry.Add<MemberTableColumn_Param>("Column", "C", "Member Table Column");

            RegisterColumnOutputParams(registry);
        }

        protected override void SolveInstance(ParamAccess access)
        {
            var column = GetColumn(access);

            // Subclasses return null when their own inputs failed. The component then outputs
            // nothing and skips the naming and extra-output steps.
            if (column == null)
                return;

            // The column's name is replaced only when the hidden Name input actually holds text;
            // otherwise the column keeps the name it already had.
            if (access.Text(ColumnNameKey).TryGet(out var name))
                column.Name = name;

            access.SetOutput("Column", new GH_MemberTableColumn(column));

            // Runs after the Column output is set, so extra outputs see the column with its final
            // name.
            SetColumnOutputParams(access, column);
        }
    }
}
