/*
 * Names members: each input member is duplicated, and a name from an alphabetical or numerical
 * generator, with an optional prefix, is given to duplicates whose name is empty, or to all of
 * them when override is true. The naming mode is two boolean fields toggled together from the
 * context menu and saved and restored through Write and Read. Names are drawn in input-list order,
 * and the generator advances only for members that are renamed.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Utility.NameGenerators;

namespace RenraNexGH.Members
{
    public class NameMembers_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// The two flags are flipped together and so stay opposites. Only Alphabetical chooses the
        /// generator; Numerical drives the second menu item's check mark.
        /// </summary>
        private bool Numerical = false;
        private bool Alphabetical = true;

        public NameMembers_Component()
          : base("Name Members", "NameMembers", "Provide Names to Members", "RenraNex", "01_Members")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member to get components of", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Override Existing Names", "O", "If true, existing names of members will be overriden", GH_ParamAccess.item);
            pManager[1].Optional = true;

            pManager.AddTextParameter("Prefix", "P", "Optional prefix for names", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member to get components of", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var ghMembers = new List<GH_Member>();
            var replaceNames = false;
            // Stays empty when no prefix is supplied, since the prefix read's result is ignored.
            var prefix = string.Empty;

            if (!DA.GetDataList(0, ghMembers)) { return; }
            DA.GetData(1, ref replaceNames);
            DA.GetData(2, ref prefix);

            INameGenerator nameGenerator;
            // A new generator is created on every solve, so its sequence starts again each time
            // the component recomputes.
            if (Alphabetical) { nameGenerator = new AlphabeticalNameGenerator(); }
            else { nameGenerator = new NumericalNameGenerator(); }
            nameGenerator.Prefix = prefix;

            // Names are set on the objects returned by Duplicate, which are wrapped and output;
            // the input member objects are not assigned to.
            var newMembers = ghMembers.Select(mp => new GH_Member(mp.Value.Duplicate())).ToList();
            foreach (var member in newMembers)
            {
                // The non-short-circuit | evaluates both sides. With override false, only names
                // equal to string.Empty are replaced; a null name is not equal to it and is kept.
                // With names "", "B1", "" and override false, the first and third members get the
                // generator's first and second names.
                if(member.Value.Name == string.Empty | replaceNames)
                member.Value.Name = nameGenerator.Next();
            }

            DA.SetDataList(0, newMembers);
        }

        /// <summary>
        /// Both flags flip whichever item is clicked, so clicking the item that is already checked
        /// also switches the mode.
        /// </summary>
        protected void CTHandler(object sender, EventArgs e)
        {
            var menuItem = sender as System.Windows.Forms.ToolStripMenuItem;
            this.RecordUndoEvent(menuItem.Text);
            Alphabetical = !Alphabetical;
            Numerical = !Numerical;
            this.ExpireSolution(true);
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "Alphabetical", new EventHandler(this.CTHandler), true, Alphabetical);
            GH_DocumentObject.Menu_AppendItem(menu, "Numerical", new EventHandler(this.CTHandler), true, Numerical);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean("Alphabetical", Alphabetical);
            writer.SetBoolean("Numerical", Numerical);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Keys must match those written in Write for the naming mode to survive saving.
            Alphabetical = reader.GetBoolean("Alphabetical");
            Numerical = reader.GetBoolean("Numerical");
            return base.Read(reader);
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid
        {
            get { return new Guid("6FD03A53-AFA8-4F64-BE52-B0BC8553F4B7"); }
        }
    }
}
