/*
 * Builds a Panelization strategy that divides a region into panels along joints. SolveInstance
 * requires a recipe and reads panel size, an optional 2D joint direction, alignment, minimum panel
 * size and an optional origin. Unset direction and origin are replaced by (1, 0) and null before
 * Panelization is built with the recipe value.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Regions.Strategies.Divide;
using RenraNex.GH.Core.Params;
using System;

namespace RenraNexGH.Regions
{

    public class WallPanelizerStrategy_Component : STUDIOLicensedComponent
    {
        public WallPanelizerStrategy_Component() : base("Wall Panelizer Strategy", "Panelize", "Create a wall panelizer region strategy", "RenraNex", "04_Regions") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Recipe_Param(), "Recipe", "R", "Region Recipe", GH_ParamAccess.item);

            pManager.AddNumberParameter("Panel Size", "S", "Typical panel size", GH_ParamAccess.item, 96);
            // Unset is the default so SolveInstance can tell that no direction was given and use
            // (1, 0) instead.
            pManager.AddVectorParameter("Direction", "D", "Direction of panel joints relative to the region plane (2D vector).", GH_ParamAccess.item, Vector3d.Unset);
            pManager.AddBooleanParameter("AlignLeft", "A", "True if series should start left and go right. False if series should start right and go left.", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Min Panel Size", "M", "Minimum panel size", GH_ParamAccess.item, 24);
            pManager.AddPointParameter("Origin", "O", "Optional origin Point to start joints", GH_ParamAccess.item, Point3d.Unset);

            // Direction and origin are optional; the other inputs have defaults, and the recipe is
            // the only required input.
            pManager[2].Optional = true;
            pManager[5].Optional = true;

            
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The recipe starts as null, but a missing recipe returns early, so recipe.Value is
            // only read after it has been set.
            GH_Recipe recipe = null;
            // These starting values match the registered defaults of 96 and 24 and the alignment
            // of true.
            double panelSize = 96;
            Vector3d direction = Vector3d.Unset;
            bool alignLeft = true;
            double minSize = 24;
            Point3d origin = Point3d.Unset;
            if (!DA.GetData(0, ref recipe)) return;
            DA.GetData(1, ref panelSize);
            DA.GetData(2, ref direction);
            DA.GetData(3, ref alignLeft);
            DA.GetData(4, ref minSize);
            DA.GetData(5, ref origin);

            
            // An unset origin becomes null; any other point is converted with ToStudioPoint3d.
            var pt = origin == Point3d.Unset ? null : origin.ToStudioPoint3d();
            // The Z part of the direction is dropped and the vector is not normalized here: (0, 2,
            // 5) becomes (0, 2).
            var vector = direction == Vector3d.Unset ? new STUDIO.Core.Geometry.Vector2d(1, 0) : new STUDIO.Core.Geometry.Vector2d(direction.X, direction.Y);
            // The recipe's inner value, not the GH_Recipe wrapper, is what goes to Panelization.
            var paneliztion = new Panelization(panelSize, vector, recipe.Value)
            {
                Origin = pt,
                AlignLeft = alignLeft,
                MinPanelSize = minSize
            };
            DA.SetData(0, new GH_RegionStrategy(paneliztion));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("49E9AF56-F1B1-4A11-A9BD-F48842741A98");
    }
}
