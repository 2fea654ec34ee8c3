/*
 * Base class for Grasshopper components that each produce one assembly health check without
 * running it. It registers no inputs of its own and one item output. On each solve it asks the
 * subclass for a check through GetCheck, wraps the result in GH_HealthCheck and writes it to
 * output 0. Subclasses that need inputs override RegisterInputParams and read those inputs inside
 * GetCheck.
 */
#region Usings

using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;

// ReSharper disable ArrangeNamespaceBody

#endregion Usings

namespace RenraNexGH.QC.Checks
{
    public abstract class CheckComponentBase : STUDIOLicensedComponent
    {
        #region Overrides of DocumentObject

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        #endregion Overrides of DocumentObject

        #region Constructors

        public CheckComponentBase(string name, string nickname, string description) : base(name, nickname, description, "RenraNex", "09_QC")
        {
        }

        #endregion Constructors

        #region Overrides of STUDIOComponent

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new HealthCheck_Param(), "Health Check", "C", "Health Check", GH_ParamAccess.item);
        }

        #region Overrides of Component

        /// <summary>
        /// Subclasses read their own inputs from DA here and return a configured check, which
        /// SolveInstance wraps and outputs exactly as returned.
        /// </summary>
        protected abstract RenraNex.Utility.QC.Assembly.AssemblyCheck GetCheck(Grasshopper.Kernel.IGH_DataAccess DA);

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // The only output is index 0, the single Health Check parameter registered above.
            DA.SetData(0, new GH_HealthCheck(GetCheck(DA)));
        }

        #endregion Overrides of Component

        #endregion Overrides of STUDIOComponent

        #region Implementation of BaseGrasshopperComponent

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        #endregion Implementation of BaseGrasshopperComponent
    }
}
