/*
 * Builds a LengthInDirection half-edge-list condition from a direction, a domain and a strictness
 * flag. All three reads end the iteration on failure, so even inputs with defaults block output if
 * they receive no item. The vector goes through ToStudioVector3d and To2d, and the interval goes
 * through ToStudioDomain.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Utility.Parameters;
using STUDIO.GH.Params;
using STUDIO.GH.Components;
using STUDIO.Core.Conditions.PSub.HalfEdgeLists;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Conditions.HalfEdgeLists
{
    public class LengthInDirection_Component : STUDIOLicensedComponent
    {
        public LengthInDirection_Component() : base("(Halfedge List) Length In Direction", "Length", 
            "Create a length in direction opening condition", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.septenary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Defaults to the X axis, which matches the local placeholder in SolveInstance.
            pManager.AddVectorParameter("Vector", "V", "2D direction vector relative to Psub plane", GH_ParamAccess.item, Vector3d.XAxis);
            pManager.AddIntervalParameter("Domain", "D", "Acceptable length domain", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Strict", "S", "Strict domain inclusion", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var vec = Vector3d.XAxis;
            // Domain has no registered default, so it is the one input that must be supplied for
            // this component to output anything.
            var dom = Interval.Unset;
            var strict = true;

            if (!DA.GetData(0, ref vec)) return;
            if (!DA.GetData(1, ref dom)) return;
            if (!DA.GetData(2, ref strict)) return;
            // The argument order matches the input order: direction, domain, strict.
            var condition = new LengthInDirection(vec.ToStudioVector3d().To2d(), dom.ToStudioDomain(), strict);
            DA.SetData(0, new GH_Condition(condition));
        }
        protected override System.Drawing.Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("92EB40B3-ADE2-4D4B-B99B-903DE81CBE40");
    }
}
