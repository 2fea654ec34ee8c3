/*
 * Grasshopper component that builds an index column for member tables, numbering rows from a
 * chosen start value. It adds one optional integer input, Start, which defaults to 1, and reads it
 * in CreateBase to construct an IndexColumn. The shared base class adds the Name input, applies it
 * to the column and wraps the result for the Column output.
 */
using RenraNex.Members;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using Grasshopper.Kernel;
using System;
using RenraNex.IO.Export.Schedules.Members;

namespace RenraNexGH.IO.MemberTables
{
    public class IndexColumn_Component : MemberColumnComponentBase
    {
        #region Protected Properties

        /// <summary>
        /// Start comes before the decorator inputs, so the base class's CreateParameter gives the
        /// Name parameter index 1 here.
        /// </summary>
        protected override int BaseInputCount => 1;

        #endregion

        #region Overrides

        public override GH_Exposure Exposure => GH_Exposure.octonary;

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper uses this id to find the component in saved documents, so changing it breaks
        /// existing files that contain this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3281CC45-D22B-48E8-87D4-9B4DD1A5C3AE");

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the IndexColumn_Component class.
        /// </summary>
        public IndexColumn_Component()
          : base("Index Column", "Index", "Creates the index of each row in the table", "RenraNex", "06_IO")
        {

        }

        #endregion

        #region Base Overrides

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The registered default of 1 is what Start supplies when nothing is connected.
            pManager.AddIntegerParameter("Start", "S", "Start index", GH_ParamAccess.item, 1);

            pManager[0].Optional = true;
        }

        /// <summary>
        /// The local default matches the parameter default, so start is 1 both when the input gives
        /// its default and when GetData returns without writing to it.
        /// </summary>
        protected override ITableColumn<Member, MemberScheduleArgs> CreateBase(IGH_DataAccess DA)
        {
            // Declare variables
            int start = 1;

            // Get and validate data

            DA.GetData(0, ref start);

            // Construct and return object

            return new IndexColumn(start);
        }

        #endregion

    }
}
