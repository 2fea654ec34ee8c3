/*
 * Reads a list of comparers and chains them with ComparerHelpers.CreateThenByComparer into one
 * comparer output. List order sets priority: per the component description, later comparers are
 * consulted only when earlier ones report equality.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Comparers;
using System.Collections.Generic;
using System.Linq;
using STUDIO.GH.Components;
namespace RenraNexGH.Comparers
{
    /// <summary>
    /// Creates a comparer that falls back to later comparers when earlier ones report equality.
    /// </summary>
    public class ThenBy_Component : STUDIOLicensedComponent
    {
        public ThenBy_Component()
          : base("Then By Comparer", "ThenBy",
              "Create a comparer that checks subsequent comparers when earlier comparers show equality",
              "RenraNex", "Comparers")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access means one solve receives the whole list rather than one solve per
            // comparer.
            pManager.AddParameter(new Comparer_Param(), "Comparers", "C", "Comparers", GH_ParamAccess.list);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Comparer_Param(), "Comparer", "C", "Comparer", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var ghGoo = new List<GH_Comparer>();

            // If no list can be read, the output is left unset.
            if (!DA.GetDataList(0, ghGoo))
                return;

            // Only each goo's Value is passed on, in list order, so the first connected comparer
            // takes precedence.
            var comparer = ComparerHelpers.CreateThenByComparer(ghGoo.Select(g => g.Value));
            DA.SetData(0, new GH_Comparer(comparer));

        }

        protected override System.Drawing.Bitmap Icon => global::RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override System.Guid ComponentGuid => new System.Guid("D59FA25E-93B9-451F-B265-134CECC1B766");
    }
}
