/*
 * Builds a PriorityByDirection region member modifier from a primary direction, a priority
 * interval and a flag choosing the absolute or signed dot product. The Rhino vector and interval
 * are converted to their STUDIO counterparts before construction. Every input has a default, so
 * data is normally present, but if any fetch fails the solve stops and the output stays empty.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex;
using RenraNex.Regions.Modifiers;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Regions.Modifiers
{
    public class PriorityByDirection_Component : STUDIOLicensedComponent
    {
        public PriorityByDirection_Component() : base("[MOD] Priority By Direction", "DirPrior", "Set member priority based on its axis direction", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default direction is the Y axis, taken relative to the region plane according to
            // the input description.
            pManager.AddVectorParameter("Primary Direction", "D", "Primary direction, relative to region plane.", GH_ParamAccess.item, new global::Rhino.Geometry.Vector3d(0, 1, 0));
            // Priorities are drawn from 0 to 10 unless another interval is supplied.
            pManager.AddIntervalParameter("Priority Range", "R", "Range of priority values to apply", GH_ParamAccess.item, new global::Rhino.Geometry.Interval(0, 10));
            // The default is true, which selects the absolute dot product. With the absolute
            // value, axes pointing along and against the direction are treated alike, whereas the
            // signed value keeps them apart.
            pManager.AddBooleanParameter("Absolute", "A", "Priority is calculated based on axis dot product with primary direction. " +
                "This property controls whether the absolute or real value of the dot product should be used.", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Unset is only a placeholder. If fetching this input fails, the method returns before
            // the value is used.
            global::Rhino.Geometry.Vector3d inputPrimaryDirection = global::Rhino.Geometry.Vector3d.Unset;
            global::Rhino.Geometry.Interval inputRange = new global::Rhino.Geometry.Interval(0, 10);
            bool inputAbsolute = true;

            // Each early return leaves output 0 without data for this solve instead of building a
            // modifier from partial input.
            if (!DA.GetData(0, ref inputPrimaryDirection)) return;
            if (!DA.GetData(1, ref inputRange)) return;
            if (!DA.GetData(2, ref inputAbsolute)) return;

            // The constructor takes its arguments in the order direction, domain, absolute flag,
            // which matches input indices 0 to 2.
            PriorityByDirection modifier = new PriorityByDirection(
                inputPrimaryDirection.ToStudioVector3d(),
                inputRange.ToStudioDomain(),
                inputAbsolute
                );

            DA.SetData(0, new GH_RegionMemberModifier(modifier));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("F3FF4D32-98F1-4502-9A8B-88C46D822BC9");
    }
}
