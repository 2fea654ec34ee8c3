/*
 * Builds a WallFill face strategy from a stud spacing, an optional origin point and a member setup
 * for vertical members. Its three fixed inputs come before any inputs added by
 * FaceStrategyComponentBase. Every input has a fallback, so CreateBase always returns a strategy:
 * spacing 16, no origin and a default MemberSetup.
 */
using System;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
// ReSharper disable ArrangeNamespaceBody

namespace RenraNexGH.Regions.Face
{
    public class WallFill_Component : FaceStrategyComponentBase
    {
        /// <summary>
        /// This matches the three parameters registered in RegisterInputParams.
        /// </summary>
        protected override int BaseInputCount => 3;

        #region Overrides of DocumentObject

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.quarternary;

        #endregion Overrides of DocumentObject

        #region Implementation of BaseGrasshopperComponent

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("915B1DC7-5C20-48FF-A947-962C500252BA");

        #endregion Implementation of BaseGrasshopperComponent

        #region Constructors

        /// <inheritdoc />
        public WallFill_Component() : base("[Face] Wall Fill", "Wall", "Create a wall fill strategy", "RenraNex", "04_Regions")
        {
        }
        #endregion Constructors

        #region Overrides of FaceStrategyComponentBase

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // The default spacing of 16 matches the local default in CreateBase, and the value is
            // passed to WallFill as it stands.
            pManager.AddNumberParameter("Spacing", "S", "Stud Spacing", Grasshopper.Kernel.GH_ParamAccess.item, 16);
            // Point3d.Unset is used as the marker for "no origin", and CreateBase turns it into
            // null.
            pManager.AddPointParameter("Origin", "O", "Origin Point to start ", Grasshopper.Kernel.GH_ParamAccess.item, Point3d.Unset);
            pManager.AddParameter(new RenraNex.GH.Core.Params.MemberSetup_Param(), "Member Setup", "M", "Member setup for vertical members", Grasshopper.Kernel.GH_ParamAccess.item);

            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override RenraNex.Regions.Strategies.Face.IFaceStrategy CreateBase(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // These locals repeat the registered defaults and stay in place when an input supplies
            // no data.
            double spacing = 16;
            Point3d origin = Point3d.Unset;
            RenraNex.GH.Core.Params.GH_MemberSetup _setup = new RenraNex.GH.Core.Params.GH_MemberSetup();

            DA.GetData(0, ref spacing);
            DA.GetData(1, ref origin);
            DA.GetData(2, ref _setup);

            // An unset origin becomes a null studio point for WallFill; any other point is
            // converted to the studio Point3d type.
            STUDIO.Core.Geometry.Point3d studioOrigin = (origin == Point3d.Unset) ? null : origin.ToStudioPoint3d();
            // If the wrapper holds null, a freshly constructed MemberSetup is used for the
            // vertical members.
            RenraNex.Regions.Utility.MemberSetup setup = _setup.Value ?? new RenraNex.Regions.Utility.MemberSetup();
            return new RenraNex.Regions.Strategies.Face.WallFill(spacing, setup, studioOrigin);
        }

        #endregion Overrides of FaceStrategyComponentBase
    }
}
