/*
 * Builds composite comparers from comparers wired in upstream. Reverse takes one comparer and
 * outputs ComparerHelpers' reversed form of it. ThenBy takes a list and combines it into one
 * comparer through ComparerHelpers. Both wrap their result in a new GH_Comparer on output 0 and
 * produce nothing when the input cannot be read.
 */
using RenraNex.GH.Core.Components;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Comparers;
using STUDIO.GH.Params;
using STUDIO.GH.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using STUDIO.GH.Components.Keyed;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;

namespace RenraNex.GH.Comparers
{
    public class Reverse_Component : STUDIOLicensedComponent
    {
        public Reverse_Component() : base("Reverse Comparer", "Rev", "Reverses a comparer", "RenraNex", "Comparers")
        {
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("500CF5F0-06DE-4EC9-B2F9-A4D5F992FE9D");

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Item access means the component runs once per incoming comparer, so it yields one
            // reversed comparer for each.
            pManager.AddParameter(new Comparer_Param(), "Comparer", "C", "Comparers", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Comparer_Param(), "Comparer", "C", "Comparer", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var comparer = new GH_Comparer();
            // With no readable comparer, the output is left empty rather than set to null.
            if (!DA.GetData(0, ref comparer)) { return; }

            var res = ComparerHelpers.CreateReverseComparer(comparer.Value);
            DA.SetData(0, new GH_Comparer(res));
        }
    }

    public class ThenBy_Component : STUDIOLicensedComponent
    {
        public ThenBy_Component() : base("Then By Comparer", "ThenBy", "Create a comparer that checks subsequent comparers when earlier comparers show equality", "RenraNex", "Comparers")
        {
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D59FA25E-93B9-451F-B265-134CECC1B766");

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Comparer_Param(), "Comparers", "C", "Comparers", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Comparer_Param(), "Comparer", "C", "Comparer", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var comparers = new List<GH_Comparer>();
            // List access collects every comparer on the branch in one call; a missing input
            // leaves the output unset.
            if (!DA.GetDataList(0, comparers)) { return; }

            // List order sets priority: earlier comparers decide first, and later ones are only
            // consulted on ties.
            var res = ComparerHelpers.CreateThenByComparer(comparers.Select(g => g.Value));
            DA.SetData(0, new GH_Comparer(res));
        }
    }
}
