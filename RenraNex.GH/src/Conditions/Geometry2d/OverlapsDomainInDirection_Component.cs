/*
 * Builds an OverlapsDomainInDirection condition from a direction vector and an interval. Early
 * returns make both inputs required. The vector is converted to the STUDIO 3d vector and then
 * reduced with To2d, and the interval is converted to the STUDIO domain type, before both go to
 * the condition.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Utility.Parameters;
using STUDIO.GH.Params;
using STUDIO.GH.Components;
using STUDIO.Core.Conditions.Geometry2d;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Conditions.Geometry2d
{
    public class OverlapsDomainInDirection_Component : STUDIOLicensedComponent
    {
        public OverlapsDomainInDirection_Component() : base("(Geometry2d) Overlaps Domain In Direction", "Overlaps",
            "Condition that checks whether the bounding domain of a 2d object in a direction overlaps a check domain",
            "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The registered default is the Y axis, so when Vector is unwired, the Y axis is what
            // reaches the condition.
            pManager.AddVectorParameter("Vector", "V", "2D direction vector", GH_ParamAccess.item, Vector3d.YAxis);
            pManager.AddIntervalParameter("Domain", "D", "Check domain", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // This X axis value never reaches the condition: GetData either overwrites it or fails
            // and returns.
            var vec3d = Vector3d.XAxis;
            var dom = Interval.Unset;

            if (!DA.GetData(0, ref vec3d)) return;
            if (!DA.GetData(1, ref dom)) return;
            var condition = new OverlapsDomainInDirection(vec3d.ToStudioVector3d().To2d(), dom.ToStudioDomain());
            DA.SetData(0, new GH_Condition(condition));
        }
        protected override System.Drawing.Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("6B282C69-9332-405A-AFF7-02437497D36C");
    }
}
