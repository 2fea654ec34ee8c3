/*
 * Grasshopper component that builds a member length column whose values are written using a text
 * format string. The optional Formatting input defaults to "FI16" and is read in CreateBase and
 * passed to MemberLengthColumn. The shared base class supplies the Name input and the Column
 * output.
 */
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.Members;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using Grasshopper.Kernel;
using System;
using RenraNex.IO.Export.Schedules.Members;

namespace RenraNexGH.IO.MemberTables
{
    public class MemberLengthColumn_Component : MemberColumnComponentBase
    {
        #region Protected Properties

        /// <summary>
        /// Formatting comes before the decorator inputs, so Name becomes input index 1.
        /// </summary>
        protected override int BaseInputCount => 1;

        #endregion

        #region Overrides

        public override GH_Exposure Exposure => GH_Exposure.octonary;
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper uses this id to find the component in saved documents; it must stay fixed
        /// for existing files to load this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("2befff53-194d-4725-84d8-34e55d1eca15");

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the MemberLengthColumn_Component class.
        /// </summary>
        public MemberLengthColumn_Component()
          : base("Member Length Column", "Length", "Column of member length", "RenraNex", "06_IO")
        {

        }

        #endregion

        #region Base Overrides

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The format string is not interpreted here. The examples in the description only
            // describe what MemberLengthColumn is given.
            pManager.AddTextParameter("Formatting", "F", "Length formatting string (e.g. '0.00' for two decimal places, 'FI32' for feet inches rounded to 32nd)", GH_ParamAccess.item, "FI16");

            pManager[0].Optional = true;
        }

        /// <summary>
        /// The local "FI16" matches the parameter default, so the format is still FI16 if GetData
        /// does not write. Nothing is checked here, so any text, including an empty string, goes
        /// straight to MemberLengthColumn.
        /// </summary>
        protected override ITableColumn<Member, MemberScheduleArgs> CreateBase(IGH_DataAccess DA)
        {
            // Declare variables
            string format = "FI16";

            // Get and validate data

            DA.GetData(0, ref format);

            // Construct and return object

            return new MemberLengthColumn(format);
        }

        #endregion
    }
}
