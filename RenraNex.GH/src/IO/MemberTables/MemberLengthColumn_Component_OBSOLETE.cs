/*
 * A hidden component that builds a MemberLengthColumn from an optional formatting string, which
 * defaults to FI16. The shared base class adds the Name input and wraps the column.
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
    public class MemberLengthColumn_Component_OBSOLETE : MemberColumnComponentBase_OBSOLETE
    {
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid( "2befff53-194d-4725-84d8-34e55d1eca15" );

        public MemberLengthColumn_Component_OBSOLETE() : base( "Member Length Column", "Length", "Column of member length", "RenraNex", "06_IO" )
        {
        }

        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
            // This default and the initial local value in CreateBase are both FI16, so change them
            // together to keep the output consistent when the input is empty.
            pManager.AddTextParameter( "Formatting", "F", "Length formatting string (e.g. '0.00' for two decimal places, 'FI32' for feet inches rounded to 32nd)",
                GH_ParamAccess.item, "FI16" );
            pManager[ 0 ].Optional = true;
        }

        protected override ITableColumn< Member, MemberScheduleArgs > CreateBase( IGH_DataAccess DA )
        {
            // If GetData reads nothing, FI16 is kept and passed to MemberLengthColumn.
            string formatting = "FI16";
            DA.GetData( 0, ref formatting );
            return new MemberLengthColumn( formatting );
        }
    }
}
