/*
 * Builds a member condition that tests whether a member comes within a tolerance of a given curve.
 * The curve is required and is converted from a RhinoCommon curve to a STUDIO curve. The tolerance
 * is optional and falls back to the active Rhino document's absolute model tolerance. The
 * resulting IntersectsCurve is emitted as a condition typed to Member.
 */
using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Conditions.Members
{
    public class IntersectsCurve_Component : STUDIOLicensedComponent
    {
        public IntersectsCurve_Component() : base("(Member) Intersects Curve", "IntCrv", "Condition that tests whether a member is within tolerance of intersecting a curve", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to check intersection against", GH_ParamAccess.item);
            pManager.AddNumberParameter("Tolerance", "T", "maximum distance from the curve to be considered an intersection", GH_ParamAccess.item);
            // Marking the tolerance optional keeps a missing value from blocking the solve.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Condtion", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve? rhCurve = null;
            // This is read before any input so it acts as the fallback: with a document tolerance
            // of 0.01 and T empty, 0.01 becomes the intersection distance.
            double tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

            if (!DA.GetData(0, ref rhCurve))
                return;
            // The return value is ignored, so an empty T leaves the document tolerance in place.
            DA.GetData(1, ref tolerance);

            // If the curve cannot be converted and the result is null, the method returns without
            // output.
            STUDIO.Core.Geometry.Curve? studCurve = rhCurve?.ToStudioCurve();
            if (studCurve is null)
                return;

            RenraNex.Conditions.Members.IntersectsCurve intersectsCurve = new RenraNex.Conditions.Members.IntersectsCurve(studCurve, tolerance);
            DA.SetData(0, new GH_Condition<Member>(intersectsCurve));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions refer to the component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("0967CF29-E1CD-4748-9A2F-458557775022");
    }
}
