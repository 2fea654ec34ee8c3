/*
 * Turns a member tree into a CSV schedule. SolveInstance reads the tree, the column list, the
 * combine flag, the totals depths and the include-items flag, and drops null columns. When no
 * columns remain it falls back to a fixed default set. It then configures a MemberTableFactory,
 * builds a table from the tree and renders it to CSV with TableCsvRenderer for the single output.
 * Only the tree is required; without it the component produces no output.
 */
using RenraNex.IO.Export.Schedules.Members;
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.Members;
using RenraNex.GH.Core.Params;
using STUDIO.Core.DataStructures.Trees.Tables.Builder;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.Core.DataStructures.Trees.Tables.Render;
using STUDIO.GH.Components;

using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.IO.MemberTables
{
    /// <summary>
    /// Table of member schedule
    /// </summary>
    public class MemberTreeSchedule_Component : STUDIOLicensedComponent
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the MemberTreeSchedule_Component class.
        /// </summary>
        public MemberTreeSchedule_Component()
          : base("Member Tree Schedule", "MemSchdl", "Create a table of member data", "RenraNex", "06_IO")
        {

        }

        #endregion

        #region Overrides

        public override GH_Exposure Exposure => GH_Exposure.octonary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item);
            // Accepts the columns produced by the column components in this folder, each as
            // GH_MemberTableColumn.
            pManager.AddParameter(new MemberTableColumn_Param(), "Columns", "C", "Table columns", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Combine Identical Members", "C", "Combine identical members into single line items", GH_ParamAccess.item, true);
            // The default list holds only 0, so totals are calculated at the top level unless
            // other depths are given.
            pManager.AddIntegerParameter("Totals Depths", "TD", "Depth to calculate totals. -1 for no totals, 0 for top level totals, etc.", GH_ParamAccess.list, new List<int>() { 0 });
            pManager.AddBooleanParameter("Include Items", "II", "Include individual line items", GH_ParamAccess.item, true);

            // Every input except the tree is optional, so the registered defaults apply whenever
            // one is left unconnected.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSV_Param(), "CSV", "C", "CSV", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var tree = new GH_MemberTree();
            var columns = new List<GH_MemberTableColumn>();
            var combineLikeMembers = true;
            // totalDepths starts empty; if GetDataList adds nothing, the HashSet built from it
            // holds no depths.
            var totalDepths = new List<int>();
            var includeLeaves = true;

            // Without a tree the method stops here, before any table is built or output set.
            if (!DA.GetData(0, ref tree)) return;
            DA.GetDataList(1, columns);
            DA.GetData(2, ref combineLikeMembers);
            DA.GetDataList(3, totalDepths);
            DA.GetData(4, ref includeLeaves);

            // Unwraps each item and drops null columns so that only real columns reach the
            // factory.
            var cols = columns
                .Select(c => c.Value)
                .Where(c => c != null)
                .ToList();

            // Runs both when no columns are connected and when all of them were null. Either way
            // the table gets four columns: name, type, length formatted as "FI16", and quantity.
            if(!cols.Any())
            {
                cols.Add(new MemberNameColumn());
                cols.Add(new MemberTypeColumn());
                cols.Add(new MemberLengthColumn("FI16"));
                cols.Add(new MemberQuantityColumn());
            }

            // The HashSet removes repeated depths; for example, inputs 0, 0 and 1 become {0, 1}.
            var factory = new MemberTableFactory()
            {
                CombineLikeMembers = combineLikeMembers,
                Options = new TableOptions()
                {
                    TotalsDepths = new HashSet<int>(totalDepths),
                    IncludeLeaves = includeLeaves
                },
                Columns = cols
            };

            // The factory builds the table from the tree's member data, and the renderer turns
            // that table into CSV text.
            var table = TableCsvRenderer.Render(factory.CreateTable(tree.Value));

            DA.SetData(0, new GH_CSV(table));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("F66277DE-AC1E-405F-B8D7-2DB62E6C283A");

        #endregion
    }
}
