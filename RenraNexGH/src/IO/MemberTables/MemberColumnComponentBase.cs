/*
 * Shared base for the member table column components, deciding everything except each subclass's
 * own inputs and its CreateBase. CreateParameter places a single optional Name string input
 * directly after the subclass's BaseInputCount inputs. ApplyDecorators renames the column built by
 * CreateBase when a name arrives. CreateGoo wraps the finished column as GH_MemberTableColumn for
 * the single Column output.
 */
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.IO.Export.Schedules.Members;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.GH;

using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using RenraNexGH.Base;

namespace RenraNexGH.IO.MemberTables
{
    public abstract class MemberColumnComponentBase : DecoratedComponentBase<ITableColumn<Member, MemberScheduleArgs>, GH_MemberTableColumn>
    {
        #region Base Overrides

        /// <summary>
        /// Sealed at 1 so subclasses cannot add decorators; CreateParameter handles only that one
        /// slot.
        /// </summary>
        protected sealed override int MaxDecoratorCount { get { return 1; } }

        public MemberColumnComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        protected sealed override GH_MemberTableColumn CreateGoo(ITableColumn<Member, MemberScheduleArgs> baseObj)
        {
            // Every column leaves the component wrapped in GH_MemberTableColumn, whatever
            // ITableColumn type the subclass built.
            return new GH_MemberTableColumn(baseObj);
        }

        /// <summary>
        /// Creates an IGH_Param to match the provided index.
        /// </summary>
        public sealed override IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            IGH_Param param;

            // Subtracting BaseInputCount makes decorator slots count from zero. For IndexColumn
            // (BaseInputCount 1), index 1 gives offset 0 and the Name parameter, while index 0 or
            // 2 gives a nonzero offset and throws. For the name, type and quantity columns
            // (BaseInputCount 0), index 0 is Name.
            switch (index - BaseInputCount)
            {
                case (0):
                    {
                        // Name is a single string item per solve.
                        param = SetupParm(new Param_String(), "Name", "N", "Column Name", GH_ParamAccess.item, true);
                        break;
                    }

                default:
                    {
                        // Any offset other than the one decorator slot is rejected, matching
                        // MaxDecoratorCount of 1.
                        throw new ArgumentOutOfRangeException("index");
                    }
            }

            return param;
        }

        /// <summary>
        /// Registers all decorator parameters in the desired order.
        /// </summary>
        /// <param name="pManager">The manager that should be modified.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // One column item per solve. This is the type that MemberTreeSchedule_Component
            // collects in its Columns input.
            pManager.AddParameter(new MemberTableColumn_Param(), "Column", "C", "Member Column", GH_ParamAccess.item);
        }

        #endregion

        #region Decorator Methods

        /// <summary>
        /// Applies input as a decorator to the supplied objet.
        /// </summary>
        protected sealed override ITableColumn<Member, MemberScheduleArgs> ApplyDecorators(ITableColumn<Member, MemberScheduleArgs> baseObj, IGH_DataAccess DA)
        {
            var column = baseObj;

            // column is the same reference as baseObj, so the rename changes the object CreateBase
            // built. An empty string is not null and still replaces the name; a failed read or a
            // null value leaves Name unchanged.
            if (TryGetParamItem<Grasshopper.Kernel.Types.GH_String, string>(DA, 0, out var name) && name != null) column.Name = name;

            return column;
        }

        #endregion
    }
}
