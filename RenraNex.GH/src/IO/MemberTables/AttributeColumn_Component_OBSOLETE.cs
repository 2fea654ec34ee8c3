/*
 * A hidden component that builds an AttributeColumn from a single Key text input. The shared base
 * class adds the optional Name input, applies it to the column and wraps the column for output.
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
    public class AttributeColumn_Component_OBSOLETE : MemberColumnComponentBase_OBSOLETE
    {
        /// <summary>
        /// The key takes input index 0, so the base class places its Name input at index 1.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid( "DB59DBEF-E885-44F4-B615-8A75CDB499C5" );

        public AttributeColumn_Component_OBSOLETE() : base( "Member Attribute Column", "Attr", "Column of member attribute", "RenraNex", "06_IO" )
        {
        }

        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
            pManager.AddTextParameter( "Key", "K", "Attribute key", GH_ParamAccess.item );
        }

        protected override ITableColumn< Member, MemberScheduleArgs > CreateBase( IGH_DataAccess DA )
        {
            // If GetData reads nothing, the empty string is what AttributeColumn receives as the
            // key.
            string key = string.Empty;
            DA.GetData( 0, ref key );
            return new AttributeColumn( key );
        }
    }
}
