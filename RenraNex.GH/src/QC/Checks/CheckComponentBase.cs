/*
 * Shares the plumbing for QC check components: each subclass only builds an AssemblyCheck from its
 * own inputs, and this base wraps that check as a health check on a single output. All subclasses
 * land in the "RenraNex" / "09_QC" tab at secondary exposure.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Utility.QC.Assembly;

namespace RenraNex.GH.QC.Checks
{
    public abstract class CheckComponentBase : STUDIOLicensedComponent
    {
        /// <summary>
        /// Subclasses read their own inputs from DA here and return the configured check; it is
        /// called once per solve.
        /// </summary>
        protected abstract AssemblyCheck GetCheck(IGH_DataAccess DA);
        public CheckComponentBase(string name, string nickname, string description) : base(name, nickname, description, "RenraNex", "09_QC") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Left empty so subclasses add their own inputs by overriding; a subclass that keeps this
        /// has no inputs at all.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new HealthCheck_Param(), "Health Check", "C", "Health Check", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Output 0 is the only output; the check is wrapped for a downstream run component and
            // is not evaluated here.
            DA.SetData(0, new GH_HealthCheck(GetCheck(DA)));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
