/*
 * A hidden component with no inputs of its own that returns a new MemberQuantityColumn. The base
 * class supplies the optional Name input and the output wrapping.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using RenraNex.GH.Base;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.IO.Export.Schedules.Members;
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.Members;

namespace RenraNex.GH.IO.MemberTables
{
    public class MemberQuantityColumn_Component_OBSOLETE : MemberColumnComponentBase_OBSOLETE
    {
        /// <summary>
        /// With no own inputs, the base class puts its Name input at index 0.
        /// </summary>
        protected override int BaseInputCount => 0;
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid( "76651f10-92aa-4cfb-a45c-88bd2ca6e1d7" );

        public MemberQuantityColumn_Component_OBSOLETE() : base( "Member Quantity Column", "Qty", "Column of member quantity", "RenraNex", "06_IO" )
        {
        }

        /// <summary>
        /// Left empty so the Name input is the only input.
        /// </summary>
        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
        }

        protected override ITableColumn< Member, MemberScheduleArgs > CreateBase( IGH_DataAccess DA )
        {
            return new MemberQuantityColumn();
        }
    }
}
