/*
 * Grasshopper component that builds a 2d-geometry condition from a direction vector and a check
 * domain. The condition compares the object's bounding domain along that direction with the check
 * domain. Both inputs are required. The vector is converted into the core library's 3d vector and
 * then to 2d, the interval is converted into the core domain type, and the wrapped
 * OverlapsDomainInDirection goes to the single output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions.Geometry2d;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Geometry2d
{
    /// <summary>
    /// OverlapsDomainInDirection condition
    /// </summary>
    public class OverlapsDomainInDirection_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// constructor
        /// </summary>
        public OverlapsDomainInDirection_Component() : base("(Geometry2d) Overlaps Domain In Direction", "Overlaps", "Condition that checks whether the bounding domain of a 2d object in a direction overlaps a check domain", "RenraNex", "Conditions") { }

        /// <summary>
        /// Exposure for ribbon
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Register Input Params
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The registered default is the Y axis. This default, not the X-axis starting value in
            // SolveInstance, is what an unconnected input supplies.
            pManager.AddVectorParameter("Vector", "V", "2D direction vector", GH_ParamAccess.item, Vector3d.YAxis);
            // Has no default, so the component produces nothing until a domain is connected.
            pManager.AddIntervalParameter("Domain", "D", "Check domain", GH_ParamAccess.item);
        }

        /// <summary>
        /// register output params
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        /// <summary>
        /// Solve instance
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // GetData overwrites this X-axis value. If the read fails, the method returns, so the
            // value is never passed on.
            Vector3d vector = Vector3d.XAxis;
            Interval domain = Interval.Unset;

            if (!DA.GetData<Vector3d>(0, ref vector)) return;
            // An unset domain is never converted, because a failed read returns here first.
            if (!DA.GetData<Interval>(1, ref domain)) return;

            // ToStudioVector3d followed by To2d turns the Rhino vector into the core 2d vector the
            // condition expects. ToStudioDomain does the same for the interval.
            var cond = new OverlapsDomainInDirection(vector.ToStudioVector3d().To2d(), domain.ToStudioDomain());
            DA.SetData(0, new GH_Condition(cond));
        }

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Component Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("6B282C69-9332-405A-AFF7-02437497D36C");
    }
}
