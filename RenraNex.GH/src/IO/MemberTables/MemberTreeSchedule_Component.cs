/*
 * Reads a member tree, a list of column objects and three table options. It configures a
 * MemberTableFactory, builds a table from the tree, renders it with TableCsvRenderer and outputs
 * the CSV. Null column values are dropped, and if none remain, four default columns are used. The
 * totals depths become a set, so repeated depths count once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using STUDIO.Core.DataStructures.Trees.Tables.Builder;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.Core.DataStructures.Trees.Tables.Render;
using STUDIO.Core.Export;
using STUDIO.GH.Components;
using STUDIO.GH.Components.Attributes;
using STUDIO.GH.Params;
using RenraNex.GH.Base;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.IO.Export.Schedules.Members;
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.Members;
using CSV = STUDIO.Core.Export.CSV;
using Param_CSV = STUDIO.GH.Params.CSV_Param;
using GH_CSV = STUDIO.GH.Params.GH_CSV;

namespace RenraNex.GH.IO.MemberTables
{
    public class MemberTreeSchedule_Component : STUDIOLicensedComponent
    {
        public MemberTreeSchedule_Component() : base( "Member Tree Schedule", "MemSchdl", "Create a table of member data",  "RenraNex", "06_IO" )
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.obscure;

        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
            pManager.AddParameter( new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item );
            pManager.AddParameter( new MemberTableColumn_Param(), "Columns", "C", "Table columns", GH_ParamAccess.list );
            pManager.AddBooleanParameter( "Combine Identical Members", "C", "Combine identical members into single line items", GH_ParamAccess.item, true );
            pManager.AddIntegerParameter( "Totals Depths", "TD", "Depth to calculate totals. -1 for no totals, 0 for top level totals, etc.", GH_ParamAccess.list, 0 );
            pManager.AddBooleanParameter( "Include Items", "II", "Include individual line items", GH_ParamAccess.item, true );

            // Only the tree (index 0) is required, and every other input has a fallback.
            pManager[ 1 ].Optional = true;
            pManager[ 2 ].Optional = true;
            pManager[ 3 ].Optional = true;
            pManager[ 4 ].Optional = true;
        }

        protected override void RegisterOutputParams( GH_OutputParamManager pManager )
        {
            pManager.AddParameter( new Param_CSV(), "CSV", "C", "CSV", GH_ParamAccess.item );
        }

        protected override void SolveInstance( IGH_DataAccess DA )
        {
            var tree = new GH_MemberTree();
            var columns = new List<GH_MemberTableColumn>();
            bool combineLikeMembers = true;
            var totalsDepths = new List<int>();
            bool includeLeaves = true;

            // Without a tree the component outputs nothing.
            if ( !DA.GetData( 0, ref tree ) )
                return;

            DA.GetDataList( 1, columns );
            DA.GetData( 2, ref combineLikeMembers );
            DA.GetDataList( 3, totalsDepths );
            DA.GetData( 4, ref includeLeaves );

            // Wrappers whose Value is null are removed. For example, three connected columns with
            // one null give a two-column table.
            var columnList = columns.Select( c => c.Value ).Where( c => c != null ).ToList();

            // This applies when nothing is connected or every value was null. The defaults are
            // name, type, length (FI16) and quantity, in that order.
            if ( columnList.Count == 0 )
            {
                columnList.Add( new MemberNameColumn() );
                columnList.Add( new MemberTypeColumn() );
                columnList.Add( new MemberLengthColumn( "FI16" ) );
                columnList.Add( new MemberQuantityColumn() );
            }

            // The factory receives columns in list order. With the default depth list {0}, totals
            // are produced at the top level, and an input of {0, 0, 1} becomes the set {0, 1}.
            var factory = new MemberTableFactory
            {
                CombineLikeMembers = combineLikeMembers,
                Options = new TableOptions
                {
                    TotalsDepths = new HashSet<int>( totalsDepths ),
                    IncludeLeaves = includeLeaves
                },
                Columns = columnList
            };

            // The table is built from tree.Value directly, with no duplicate made first.
            CSV csv = TableCsvRenderer.Render( factory.CreateTable(tree.Value) );
            DA.SetData( 0, new GH_CSV( csv ) );
        }

        /// <inheritdoc />
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid( "F66277DE-AC1E-405F-B8D7-2DB62E6C283A" );
    }
}
