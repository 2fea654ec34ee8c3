/*
 * A base for hidden member-column components. Each subclass registers its own inputs and builds a
 * column in CreateBase. This class then appends one optional Name input, renames the column when a
 * name arrives, and wraps it as GH_MemberTableColumn for the single Column output. The placement
 * of the Name input depends on each subclass's BaseInputCount.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using RenraNex.GH.Base;
using RenraNex.GH.Core.Params;
using RenraNex.IO.Export.Schedules.Members;
using RenraNex.Members;

namespace RenraNex.GH.IO.MemberTables
{
    public abstract class MemberColumnComponentBase_OBSOLETE : DecoratedComponentBase< ITableColumn< Member, MemberScheduleArgs >, GH_MemberTableColumn >
    {
        /// <summary>
        /// Sealed at 1, so Name is the only decorator input any subclass can have.
        /// </summary>
        protected sealed override int MaxDecoratorCount => 1;

        public MemberColumnComponentBase_OBSOLETE( string name, string nickname, string description, string category, string subcategory ) : base( name, nickname, description, category,
            subcategory )
        {
        }

        /// <inheritdoc />
        protected sealed override GH_MemberTableColumn CreateGoo( ITableColumn< Member, MemberScheduleArgs > baseObj )
        {
            return new GH_MemberTableColumn( baseObj );
        }
        /// <inheritdoc />
        public sealed override IGH_Param CreateParameter( GH_ParameterSide side, int index )
        {
            IGH_Param param;
            // Only the slot directly after the subclass's own inputs is valid. With BaseInputCount
            // 1, index 1 yields Name, and any other index throws.
            if ( index - BaseInputCount == 0 )
            {
                param = SetupParm( new Param_String(), "Name", "N", "Column Name", GH_ParamAccess.item, true );
            }
            else
            {
                throw new ArgumentOutOfRangeException( nameof( index ) );
            }

            return param;
        }

        /// <inheritdoc />
        protected override void RegisterOutputParams( GH_OutputParamManager pManager )
        {
            pManager.AddParameter( new MemberTableColumn_Param(), "Column", "C", "Member Column", GH_ParamAccess.item );
        }

        protected sealed override ITableColumn< Member, MemberScheduleArgs > ApplyDecorators( ITableColumn< Member, MemberScheduleArgs > baseObj, IGH_DataAccess DA )
        {
            ITableColumn< Member, MemberScheduleArgs > column = baseObj;
            // The column keeps the name it was built with unless a non-null name is read.
            if ( TryGetParamItem< GH_String, string >(DA, 0, out string name) && name != null )
            {
                // column refers to baseObj, so the rename applies to the object passed in.
                column.Name = name;
            }

            return column;
        }
    }
}
