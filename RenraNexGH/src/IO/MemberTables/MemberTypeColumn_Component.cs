using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.Members;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using Grasshopper.Kernel;
using System;
using RenraNex.IO.Export.Schedules.Members;

namespace RenraNexGH.IO.MemberTables
{
    /// <summary>
    /// Column that lists member types. It has no inputs of its own.
    /// </summary>
    public class MemberTypeColumn_Component : MemberColumnComponentBase
    {
        #region Protected Properties

        /// <summary>
        /// With no own inputs, the Name decorator parameter sits at index 0.
        /// </summary>
        protected override int BaseInputCount => 0;

        #endregion

        #region Overrides

        public override GH_Exposure Exposure => GH_Exposure.octonary;
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("c90b75d4-8341-4a6d-ae10-af88d9ab7fdc");

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the MemberTypeColumn_Component class.
        /// </summary>
        public MemberTypeColumn_Component()
          : base("Member Type Column", "MType", "Column of member type", "RenraNex", "06_IO")
        {

        }

        #endregion

        #region Base Overrides

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override ITableColumn<Member, MemberScheduleArgs> CreateBase(IGH_DataAccess DA)
        {
            return new MemberTypeColumn();
        }

        #endregion
    }
}
