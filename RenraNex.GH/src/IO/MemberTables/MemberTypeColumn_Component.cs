/*
 * A non-obsolete member type column component. It registers no column inputs of its own, and
 * GetColumn ignores the access argument and returns a new MemberTypeColumn.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.GH.Components.Keyed;
using RenraNex.GH.Core.Resources;
using RenraNex.IO.Export.Schedules.Members;
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.Members;

namespace RenraNex.GH.IO.MemberTables
{
    public class MemberTypeColumn_Component : MemberColumnComponentBase
    {
        public override GH_Exposure Exposure => GH_Exposure.obscure;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// This GUID differs from the hidden MemberTypeColumn_Component_OBSOLETE, so saved
        /// definitions keep the two apart.
        /// </summary>
        public override Guid ComponentGuid => new Guid( "f16d6295-cb82-4b6b-bbf9-b2214c67f77b" );

        public MemberTypeColumn_Component() : base( "Member Type Column", "MType", "Column of member type", "RenraNex", "06_IO" )
        {
        }

        protected override ITableColumn< Member, MemberScheduleArgs > GetColumn( ParamAccess access )
        {
            return new MemberTypeColumn();
        }
    }
}
