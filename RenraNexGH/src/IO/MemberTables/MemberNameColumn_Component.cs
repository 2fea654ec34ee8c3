/*
 * Grasshopper component that outputs a member name column. It has no inputs of its own, so the
 * inherited optional Name input and Column output are its whole interface.
 */
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.Members;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using Grasshopper.Kernel;
using System;
using RenraNex.IO.Export.Schedules.Members;

namespace RenraNexGH.IO.MemberTables
{
    public class MemberNameColumn_Component : MemberColumnComponentBase
    {
        #region Protected Properties

        /// <summary>
        /// With no inputs of its own, the Name decorator sits at index 0.
        /// </summary>
        protected override int BaseInputCount => 0;

        #endregion

        #region Overrides

        public override GH_Exposure Exposure => GH_Exposure.octonary;
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("EF6ADC19-36AE-4A41-B14A-B17F5D2E773D");

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the MemberNameColumn_Component class.
        /// </summary>
        public MemberNameColumn_Component()
          : base("Member Name Column", "Name", "Column of member name", "RenraNex", "06_IO")
        {

        }

        #endregion

        #region Base Overrides

        /// <summary>
        /// Registers nothing, which leaves the base class's Name parameter as the only input.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        /// <summary>
        /// DA is not read. Each solve returns a new MemberNameColumn, which ApplyDecorators may
        /// then rename.
        /// </summary>
        protected override ITableColumn<Member, MemberScheduleArgs> CreateBase(IGH_DataAccess DA)
        {
            return new MemberNameColumn();
        }

        #endregion
    }
}
