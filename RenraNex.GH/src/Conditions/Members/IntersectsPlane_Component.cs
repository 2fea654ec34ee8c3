/*
 * Builds a member condition that tests whether a member lies within a tolerance of a plane. The
 * plane arrives as a GH_Plane wrapper, and its Value is converted to a STUDIO plane. The tolerance
 * is optional and defaults to the active document's absolute model tolerance. The IntersectsPlane
 * condition is output typed to Member.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;

namespace RenraNex.GH.Conditions.Members
{
    public class IntersectsPlane_Component : STUDIOLicensedComponent
    {
        public IntersectsPlane_Component() : base("(Member) Intersects Plane", "IntPln", "Condition that tests whether a member is within tolerance of intersecting a plane", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Plane to check intersection against", GH_ParamAccess.item);
            pManager.AddNumberParameter("Tolerance", "T", "maximum distance from the plane to be considered an intersection", GH_ParamAccess.item);
            // Marking the tolerance optional lets the component solve with only a plane connected.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Condtion", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Plane rhPlane = new GH_Plane();
            // The document tolerance is taken up front as the fallback for an empty T input.
            double tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

            if (!DA.GetData(0, ref rhPlane))
                return;
            // The return value is ignored, so a missing tolerance keeps the document value.
            DA.GetData(1, ref tolerance);

            // Value unwraps the RhinoCommon Plane held by GH_Plane before it is converted.
            RenraNex.Conditions.Members.IntersectsPlane intersectsPlane = new RenraNex.Conditions.Members.IntersectsPlane(rhPlane.Value.ToStudioPlane(), tolerance);
            DA.SetData(0, new GH_Condition<Member>(intersectsPlane));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions refer to the component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("37C3B284-6A5B-4CBF-B4FA-EC86BC4529D2");
    }
}
