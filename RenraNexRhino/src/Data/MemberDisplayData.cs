/*
 * Caches the Rhino display geometry of one RenraNex member, built from the member by
 * RhinoMemberVisualizer at the current detail level, together with its bounding box and fill
 * colour. ResetDisplayGeometry rebuilds all of it from the member. The constructor calls it once,
 * so an instance is ready to draw as soon as it exists. Transform moves the cached geometry in
 * place without rebuilding it. DetailLevel is read only inside ResetDisplayGeometry, so changing
 * it has no effect until the next reset. If building throws, whatever was assigned before the
 * exception stays and the colour becomes black.
 */
using RenraNex.Members;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.UI.Utilities;
using System.Collections.Generic;
using System;
using System.Drawing;
using STUDIO.Core.Visualization;
using RenraNexRhinoCommon.Visualization;
using STUDIO.RhinoCommon;
using RenraNexRhino.UI.Services.ControlModes;

namespace RenraNexRhino.Data
{
    /// <summary>
    /// Holds the display geometry of a RenraNex Member.
    /// </summary>
    public class MemberDisplayData
    {
        #region Properties

        /// <summary>
        /// Id of the member the geometry was built from; the conduit uses it to look up the
        /// member's control state.
        /// </summary>
        public Guid MemberId { get; set; }

        /// <summary>
        /// The outline curves of the member.
        /// </summary>
        public List<Curve> MemberOutline { get; set; }

        /// <summary>
        /// The mesh of the member.
        /// </summary>
        public Mesh MemberMesh { get; set; }

        /// <summary>
        /// The operation curves of the member.
        /// </summary>
        public List<Curve> OperationCurves { get; set; }

        /// <summary>
        /// The <see cref="TextEntity"/> for the label of the member.
        /// </summary>
        public TextEntity MemberLabel { get; set; }

        /// <summary>
        /// Axis-aligned box of the member measured in the XY plane, or BoundingBox.Empty if
        /// computing it threw.
        /// </summary>
        public BoundingBox BoundingBox { get; set; }

        /// <summary>
        /// Fill colour picked by the user's colour-members-by setting. Only ResetDisplayGeometry
        /// sets it, and it is black after a failed build.
        /// </summary>
        public Color Color { get; private set; }

        /// <summary>
        /// The initializer runs before the constructor body, so the first build uses Geometry and
        /// produces mesh, outline, label and operation curves.
        /// </summary>
        public MemberDetailLevel DetailLevel { get; set; } = MemberDetailLevel.Geometry;

        #endregion Properties

        #region Constructor

        public MemberDisplayData(Member member)
        {
            MemberId = member.Id;
            ResetDisplayGeometry(member);
        }

        /// <summary>
        /// Applies the transform to every cached piece in place. BoundingBox is a struct, so it is
        /// copied, transformed and written back; transforming the property result directly would
        /// change only a temporary copy.
        /// </summary>
        public void Transform(Transform transform)
        {
            var boundingBox = BoundingBox;
            boundingBox.Transform(transform);
            BoundingBox = boundingBox;
            MemberMesh?.Transform(transform);
            MemberLabel?.Transform(transform);
            // Null lists, as left by the NotDisplayed or Centerline levels, are skipped.
            OperationCurves?.ForEach(c => c.Transform(transform));
            MemberOutline?.ForEach(c => c.Transform(transform));
        }

        #endregion Constructor

        public void ResetDisplayGeometry(Member member)
        {
            try
            {
                // Each level assigns all four geometry properties, so moving to a lower level
                // discards pieces built at a higher one. Drawn differs from Geometry only in using
                // Smooth instead of Smoofed mesh detail.
                switch (DetailLevel)
                {
                    case MemberDetailLevel.NotDisplayed:
                        MemberMesh = null;
                        MemberOutline = null;
                        MemberLabel = null;
                        OperationCurves = null;
                        break;
                    case MemberDetailLevel.Centerline:
                        MemberMesh = RhinoMemberVisualizer.GetMesh(member, MemberMeshDetailLevel.Smoofed);
                        MemberOutline = RhinoMemberVisualizer.GetOutline(member, MemberMeshDetailLevel.Smoofed);
                        MemberLabel = null;
                        OperationCurves = null;
                        break;
                    case MemberDetailLevel.Geometry:
                        MemberMesh = RhinoMemberVisualizer.GetMesh(member, MemberMeshDetailLevel.Smoofed);
                        MemberOutline = RhinoMemberVisualizer.GetOutline(member, MemberMeshDetailLevel.Smoofed);
                        MemberLabel = RhinoMemberVisualizer.GetLabel(member);
                        OperationCurves = RhinoMemberVisualizer.GetCurves(member);
                        break;
                    case MemberDetailLevel.Drawn:
                        MemberMesh = RhinoMemberVisualizer.GetMesh(member, MemberMeshDetailLevel.Smooth);
                        MemberOutline = RhinoMemberVisualizer.GetOutline(member, MemberMeshDetailLevel.Smooth);
                        MemberLabel = RhinoMemberVisualizer.GetLabel(member);
                        OperationCurves = RhinoMemberVisualizer.GetCurves(member);
                        break;
                }

                // Box and colour are recomputed at every level, including NotDisplayed.
                BoundingBox = CalculateBoundingBox(member);
                Color = ColorBy.GetMemberColor(RenraNexRhinoPlugIn.RhinoViewModel.UserSettings.ColorMembersBy, member);
            }
            catch
            {
                // A failure anywhere above, including in the colour lookup, ends here; earlier
                // assignments are kept.
                Color = Color.Black;
            }
        }

        private BoundingBox CalculateBoundingBox(Member member)
        {
            try
            {
                // Any exception from computing or converting the member's box yields an empty box
                // and does not abort the reset.
                var box = member.GetBoundingBox(STUDIO.Core.Geometry.Plane.XY).ToRhinoBox();
                return box.BoundingBox;
            }
            catch
            {
                return BoundingBox.Empty;
            }
        }
    }
}
