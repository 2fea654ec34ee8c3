/*
 * A hidden member type column component with no inputs of its own that returns a new
 * MemberTypeColumn. The base class adds the optional Name input at index 0 and wraps the column.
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
    public class MemberTypeColumn_Component_OBSOLETE : MemberColumnComponentBase_OBSOLETE
    {
        protected override int BaseInputCount => 0;
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// This shares the name and nickname of MemberTypeColumn_Component, and only this GUID
        /// distinguishes the two in saved definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid( "c90b75d4-8341-4a6d-ae10-af88d9ab7fdc" );

        public MemberTypeColumn_Component_OBSOLETE() : base( "Member Type Column", "MType", "Column of member type", "RenraNex", "06_IO" )
        {
        }

        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
        }

        protected override ITableColumn< Member, MemberScheduleArgs > CreateBase( IGH_DataAccess DA )
        {
            return new MemberTypeColumn();
        }
    }
}
