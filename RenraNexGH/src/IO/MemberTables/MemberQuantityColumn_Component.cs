/*
 * Grasshopper component that outputs a member quantity column, with no settings beyond the
 * inherited optional Name input. Each solve builds a new MemberQuantityColumn and the base class
 * wraps it for the Column output.
 */
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.Members;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using Grasshopper.Kernel;
using System;
using RenraNex.IO.Export.Schedules.Members;

namespace RenraNexGH.IO.MemberTables
{
    public class MemberQuantityColumn_Component : MemberColumnComponentBase
    {
        #region Protected Properties

        /// <summary>
        /// Zero own inputs, so CreateParameter gives index 0 to the Name parameter.
        /// </summary>
        protected override int BaseInputCount => 0;

        #endregion

        #region Overrides

        public override GH_Exposure Exposure => GH_Exposure.octonary;
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("76651F10-92AA-4CFB-A45C-88BD2CA6E1D7");

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the MemberQuantityColumn_Component class.
        /// </summary>
        public MemberQuantityColumn_Component()
          : base("Member Quantity Column", "Qty", "Column of member quantity", "RenraNex", "06_IO")
        {

        }

        #endregion

        #region Base Overrides

        /// <summary>
        /// Left empty so that the base class's Name input is the only parameter.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        /// <summary>
        /// Input data is not read. The column differs between solves only by the name
        /// ApplyDecorators may set.
        /// </summary>
        protected override ITableColumn<Member, MemberScheduleArgs> CreateBase(IGH_DataAccess DA)
        {
            return new MemberQuantityColumn();
        }
        #endregion
    }
}
