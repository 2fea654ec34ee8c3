/*
 * A hidden component that builds an IndexColumn numbered from an optional Start integer. The
 * shared base class adds the Name input after Start and wraps the resulting column.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using RenraNex.GH.Base;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.IO.Export.Schedules.Members;
using RenraNex.Members;

namespace RenraNex.GH.IO.MemberTables
{
    public class IndexColumn_Component_OBSOLETE : MemberColumnComponentBase_OBSOLETE
    {
        /// <summary>
        /// One own input (Start), so the base class's Name input lands at index 1.
        /// </summary>
        protected override int BaseInputCount => 1;

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid( "3281CC45-D22B-48E8-87D4-9B4DD1A5C3AE" );

        public IndexColumn_Component_OBSOLETE() : base( "Index Column", "Index", "Creates the index of each row in the table", "RenraNex", "06_IO" )
        {
        }

        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
            pManager.AddIntegerParameter( "Start", "S", "Start index", GH_ParamAccess.item, 1 );
            pManager[ 0 ].Optional = true;
        }

        protected override ITableColumn< Member, MemberScheduleArgs > CreateBase( IGH_DataAccess DA )
        {
            // This local matches the parameter default of 1, so the column still starts at 1 if
            // GetData reads nothing.
            int start = 1;
            DA.GetData( 0, ref start );
            return new IndexColumn( start );
        }
    }
}
