/*
 * A source component whose output param is typed to IRenraNexObject. This lets its comparer
 * connect to inputs that expect comparers of RenraNex objects.
 */
using System;

using Grasshopper.Kernel;
using RenraNex.Comparers.RenraNexObjects;
using RenraNex.GH.Core.Params;
using RenraNex.Projects;
using STUDIO.GH.Components;
namespace RenraNexGH.Comparers.RenraNexObjects
{
    /// <summary>
    /// Takes no inputs and always outputs a new Name comparer over RenraNex objects.
    /// </summary>
    public class Name_Component : STUDIOLicensedComponent
    {
        public Name_Component()
          : base("(RenraNex Object) Name", "Name",
              "Compare RenraNex objects by name",
              "RenraNex", "Comparers")
        {
        }

        /// <summary>
        /// Secondary exposure places it after the primary comparer components in the Comparers
        /// panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Comparer_Param<IRenraNexObject>(), "Comparer", "C", "Comparer", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            DA.SetData(0, new GH_Comparer<IRenraNexObject>(new Name()));
        }

        protected override System.Drawing.Bitmap Icon => global::RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("2509E66A-9C18-4376-B826-4BA22B42C943");
    }
}
