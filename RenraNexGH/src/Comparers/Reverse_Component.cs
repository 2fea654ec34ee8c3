/*
 * Takes one comparer, wraps it with ComparerHelpers.CreateReverseComparer and outputs the result.
 * Both input and output use the untyped GH_Comparer goo.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Comparers;
using STUDIO.GH.Components;
namespace RenraNexGH.Comparers
{
    /// <summary>
    /// Creates a comparer that reverses the order of a given comparer.
    /// </summary>
    public class Reverse_Component : STUDIOLicensedComponent
    {
        public Reverse_Component()
          : base("Reverse Comparer", "Rev",
              "Reverses a comparer",
              "RenraNex", "Comparers")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Comparer_Param(), "Comparer", "C", "Comparers", GH_ParamAccess.item);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Comparer_Param(), "Comparer", "C", "Comparer", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Untyped goo on both sides, so this component puts no constraint on the comparer's
            // element type.
            var ghGoo = new GH_Comparer();

            // A missing input leaves the output unset instead of reversing a null comparer.
            if (!DA.GetData(0, ref ghGoo))
                return;

            // The unwrapped comparer is handed to the helper, and the result is wrapped again for
            // output.
            var comparer = ComparerHelpers.CreateReverseComparer(ghGoo.Value);
            DA.SetData(0, new GH_Comparer(comparer));

        }

        protected override System.Drawing.Bitmap Icon => global::RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override System.Guid ComponentGuid => new System.Guid("500CF5F0-06DE-4EC9-B2F9-A4D5F992FE9D");
    }
}
