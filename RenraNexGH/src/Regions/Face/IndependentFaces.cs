/*
 * Grasshopper component with no inputs that outputs a face strategy. Each solve builds a new
 * IndependentFaces strategy from the RenraNex.Regions.Strategies.Face namespace and wraps it in a
 * GH_FaceStrategy on the single output.
 */
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies;
using RenraNex.Regions.Strategies.Face;
using STUDIO.GH.Components;
using System;

namespace RenraNexGH.Regions.Face
{
    public class IndependentFaces : STUDIOLicensedComponent
    {
        public IndependentFaces()
           : base(
               "[Face] Independent Faces",
               "Indendent",
               "Make Faces independent",
               "RenraNex",
               "04_Regions")
        { }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new FaceStrategy_Param(), "Strategy", "S", "Strategy", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // The full namespace is needed because this component class has the same name as the
            // strategy type it creates.
            var result = new RenraNex.Regions.Strategies.Face.IndependentFaces();
            // Index 0 is the Strategy output registered above.
            DA.SetData(0, new GH_FaceStrategy(result));
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("92F92EE3-F293-446C-B155-B021A7212C9C");
    }
}
