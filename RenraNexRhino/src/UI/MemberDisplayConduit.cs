/*
 * Draws structural members in model space: shaded meshes, labels, operation curves, outlines and
 * dotted axis polylines. Refresh takes the drawable members from the base class cache and rebuilds
 * one cache per kind. Each cache is grouped by a color derived from the member's display state:
 * yellow when selected, gray while dragged. Meshes are grouped and joined by material instead.
 * PostDrawObjects refreshes when flagged and draws these caches, DrawOverlay draws selected axes
 * on top, and CalculateBoundingBox reports the combined box so the viewport includes the members.
 */
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNexRhino.Members;
using STUDIO.Core.Visualization;
using STUDIO.RhinoCommon.Extensions;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ColorExtensions = STUDIO.Core.Visualization.ColorHelpers;

namespace RenraNexRhino.UI
{
    public class MemberDisplayConduit : MemberDisplayConduitBase<MemberDisplayConduit>
    {
        /// <summary>
        /// Union of the drawable members' boxes, recomputed on each Refresh and reported by
        /// CalculateBoundingBox.
        /// </summary>
        private BoundingBox _boundingBox;
        /// <summary>
        /// One joined mesh per material. Because GetMaterial returns the same instance for a color,
        /// this is in effect one entry per member color.
        /// </summary>
        private Dictionary<DisplayMaterial, Mesh> _meshes = new Dictionary<DisplayMaterial, Mesh>();
        private Dictionary<Color, List<TextEntity>> _labels = new Dictionary<Color, List<TextEntity>>();
        private Dictionary<Color, List<Curve>> _curves = new Dictionary<Color, List<Curve>>();
        private Dictionary<Color, List<Curve>> _outlines = new Dictionary<Color, List<Curve>>();
        private Dictionary<Color, List<List<Point3d>>> _axes = new Dictionary<Color, List<List<Point3d>>>();

        /// <summary>
        /// Static, so it is shared by every instance of this class. Reusing one instance per color
        /// lets BuildMeshes group meshes under the same dictionary key.
        /// </summary>
        private static Dictionary<Color, DisplayMaterial> _materialDictionary = new Dictionary<Color, DisplayMaterial>();

        public MemberDisplayConduit()
        {
            // Unlike AssemblyDisplayConduit, this conduit enables itself on construction.
            Enabled = true;
            SpaceFilter = ActiveSpace.ModelSpace;
        }

        protected override void Refresh()
        {
            // The query is lazy, so each Build call below enumerates it again and re-runs
            // ShouldDraw for every member. The six builds see the same members only because
            // nothing changes between them.
            IEnumerable<MemberObject> memberObjects = _memberObjects.Values.Where(m => ShouldDraw(m));

            _boundingBox = BuildBoundingBox(memberObjects);
            _meshes = BuildMeshes(memberObjects);
            _labels = BuildLabels(memberObjects);
            _curves = BuildOperationCurves(memberObjects);
            _outlines = BuildOutlineCurves(memberObjects);
            _axes = BuildAxes(memberObjects);
            // Called last because the base Refresh clears ShouldRefresh once every cache is
            // rebuilt.
            base.Refresh();
        }

        public override void Clear()
        {
            _meshes.Clear();
            _labels.Clear();
            _curves.Clear();
            _outlines.Clear();
            _axes.Clear();
            // Emptying the shared material cache means materials are created again on the next
            // Refresh.
            _materialDictionary.Clear();
            base.Clear();
        }

        private DisplayMaterial GetMaterial(Color color)
        {
            DisplayMaterial material;
            // The first request for a color creates and caches a material. Later requests for that
            // color return the same instance.
            if (!_materialDictionary.TryGetValue(color, out material))
            {
                material = new DisplayMaterial(color);
                _materialDictionary.Add(color, material);
            }
            return material;
        }

        private Color GetHighlightColor(MemberObject memberObject)
        {
            // Each member in _memberObjects has a state entry, because Add calls UpdateState right
            // after storing it and Remove drops both together.
            switch (_memberStates[memberObject.Id])
            {
                case MemberDisplayState.Selected:
                    return Color.Yellow;
                case MemberDisplayState.DynamicTransform:
                    return Color.Gray;
                case MemberDisplayState.Normal:
                    // Picks a contrasting color for a normally drawn member: black over a member
                    // color that IsLight judges light at a 0.5 threshold, white over a dark one.
                    return ColorExtensions.IsLight(memberObject.Color, 0.5) ? Color.Black : Color.White;
                case MemberDisplayState.None:
                default:
                    // Refresh normally filters out members in state None through ShouldDraw. Any
                    // that remain are grouped under Color.Empty.
                    return Color.Empty;
            }
        }

        private Color GetOutlineColor(MemberObject memberObject)
        {
            // Matches GetHighlightColor except in the Normal state, where outlines and axes are
            // always black instead of contrasting with the member color.
            switch (_memberStates[memberObject.Id])
            {
                case MemberDisplayState.Selected:
                    return Color.Yellow;
                case MemberDisplayState.DynamicTransform:
                    return Color.Gray;
                case MemberDisplayState.Normal:
                    return Color.Black;
                case MemberDisplayState.None:
                default:
                    return Color.Empty;
            }
        }

        private BoundingBox BuildBoundingBox(IEnumerable<MemberObject> memberObjects)
        {
            // Builds the box from the min and max corners of every member's box, which encloses
            // all of them.
            return new BoundingBox(memberObjects.Select(m => m.BoundingBox.Min)
                .Concat(memberObjects.Select(m => m.BoundingBox.Max)));
        }

        private Dictionary<Color, List<Curve>> BuildOperationCurves(IEnumerable<MemberObject> memberObjects)
        {
            Dictionary<Color, List<Curve>> curves = new Dictionary<Color, List<Curve>>();

            foreach (MemberObject memberObject in memberObjects)
            {
                if (memberObject.OperationCurves == null || memberObject.OperationCurves.Count == 0)
                {
                    continue;
                }

                // Grouping by highlight color lets PostDrawObjects pick a line thickness per
                // group, for example 3 for a selected member's yellow curves.
                Color color = GetHighlightColor(memberObject);
                List<Curve> colorCurves;
                if (curves.TryGetValue(color, out colorCurves))
                {
                    colorCurves.AddRange(memberObject.OperationCurves);
                }
                else
                {
                    // Copies the member's list, so the AddRange calls for later members of the
                    // same color don't append into that member's own list.
                    curves.Add(color, new List<Curve>(memberObject.OperationCurves));
                }
            }

            return curves;
        }

        private Dictionary<Color, List<Curve>> BuildOutlineCurves(IEnumerable<MemberObject> memberObjects)
        {
            Dictionary<Color, List<Curve>> outlines = new Dictionary<Color, List<Curve>>();

            foreach (MemberObject memberObject in memberObjects)
            {
                if (memberObject.MemberOutline == null || memberObject.MemberOutline.Count == 0)
                {
                    continue;
                }

                Color color = GetOutlineColor(memberObject);
                List<Curve> colorOutlines;
                if (outlines.TryGetValue(color, out colorOutlines))
                {
                    colorOutlines.AddRange(memberObject.MemberOutline);
                }
                else
                {
                    // Copied for the same reason as the operation curves: later AddRange calls
                    // must not grow the member's own outline list.
                    outlines.Add(color, new List<Curve>(memberObject.MemberOutline));
                }
            }

            return outlines;
        }

        private Dictionary<Color, List<List<Point3d>>> BuildAxes(IEnumerable<MemberObject> memberObjects)
        {
            Dictionary<Color, List<List<Point3d>>> axes = new Dictionary<Color, List<List<Point3d>>>();

            foreach (MemberObject memberObject in memberObjects)
            {
                if (memberObject.Member == null)
                {
                    continue;
                }

                // Axes share the outline color, so a normal member's axis is black. The yellow
                // group marks selected members and is drawn by DrawOverlay.
                Color color = GetOutlineColor(memberObject);
                List<Point3d> axisPoints = GetAxisPoints(memberObject);
                List<List<Point3d>> colorAxes;
                if (axes.TryGetValue(color, out colorAxes))
                {
                    colorAxes.Add(axisPoints);
                }
                else
                {
                    axes.Add(color, new List<List<Point3d>> { axisPoints });
                }
            }

            return axes;
        }

        private List<Point3d> GetAxisPoints(MemberObject memberObject)
        {
            // Casts the analytical axis to ISegmentedCurve, which throws InvalidCastException for
            // any other curve kind. The points become the polyline's vertices.
            return ((STUDIO.Core.Geometry.ISegmentedCurve)memberObject.Member.Axis.Analytical).Points
                .Select(p => GeometryConversions.ToRhinoPoint3d(p))
                .ToList();
        }

        private Dictionary<Color, List<TextEntity>> BuildLabels(IEnumerable<MemberObject> memberObjects)
        {
            Dictionary<Color, List<TextEntity>> labels = new Dictionary<Color, List<TextEntity>>();

            foreach (MemberObject memberObject in memberObjects)
            {
                if (memberObject.MemberLabel == null)
                {
                    continue;
                }

                Color color = GetHighlightColor(memberObject);
                List<TextEntity> colorLabels;
                if (labels.TryGetValue(color, out colorLabels))
                {
                    colorLabels.Add(memberObject.MemberLabel);
                }
                else
                {
                    // Stores the member's own TextEntity rather than a copy.
                    labels.Add(color, new List<TextEntity>(1) { memberObject.MemberLabel });
                }
            }

            return labels;
        }

        private Dictionary<DisplayMaterial, Mesh> BuildMeshes(IEnumerable<MemberObject> memberObjects)
        {
            Dictionary<DisplayMaterial, List<Mesh>> meshesByMaterial = new Dictionary<DisplayMaterial, List<Mesh>>();

            foreach (MemberObject memberObject in memberObjects)
            {
                // Members being dragged are drawn by Rhino itself.
                if (_memberStates[memberObject.Id] == MemberDisplayState.DynamicTransform || memberObject.MemberMesh == null)
                {
                    continue;
                }

                // The shared material instance per color puts meshes of one color in the same
                // list.
                DisplayMaterial material = GetMaterial(memberObject.Color);
                List<Mesh> materialMeshes;
                if (meshesByMaterial.TryGetValue(material, out materialMeshes))
                {
                    materialMeshes.Add(memberObject.MemberMesh);
                }
                else
                {
                    meshesByMaterial.Add(material, new List<Mesh>(1) { memberObject.MemberMesh });
                }
            }

            // Join the meshes per material so each material is drawn in a single call.
            Dictionary<DisplayMaterial, Mesh> meshes = new Dictionary<DisplayMaterial, Mesh>();
            foreach (KeyValuePair<DisplayMaterial, List<Mesh>> pair in meshesByMaterial)
            {
                Mesh joinedMesh = new Mesh();
                // Append adds the members' meshes into a new mesh and leaves the members' own
                // meshes unchanged.
                joinedMesh.Append(pair.Value);
                meshes.Add(pair.Key, joinedMesh);
            }

            return meshes;
        }

        /// <summary>
        /// Draws one member straight to the given pipeline, outside the cached groups. The mesh is
        /// drawn only in shading modes, and outlines are always black whatever the member's state.
        /// </summary>
        internal void DrawMember(MemberObject memberObject, DisplayPipeline pipeline)
        {
            if (!ShouldDraw(memberObject))
            {
                return;
            }

            if (memberObject.MemberMesh != null && pipeline.Viewport.DisplayMode.SupportsShading)
            {
                pipeline.DrawMeshShaded(memberObject.MemberMesh, GetMaterial(memberObject.Color));
            }

            if (memberObject.MemberOutline != null)
            {
                foreach (Curve outline in memberObject.MemberOutline)
                {
                    pipeline.DrawCurve(outline, Color.Black);
                }
            }
        }

        protected override void CalculateBoundingBox(CalculateBoundingBoxEventArgs e)
        {
            // Reports the box from the last Refresh, so it follows changes only after the next
            // refresh.
            e.IncludeBoundingBox(_boundingBox);
        }

        protected override void DrawOverlay(DrawEventArgs e)
        {
            base.DrawOverlay(e);

            // Axes of selected members are drawn on top of everything else.
            List<List<Point3d>> selectedAxes;
            // The yellow key doubles as the marker for selected members, since GetOutlineColor
            // returns yellow only for the Selected state.
            if (_axes.TryGetValue(Color.Yellow, out selectedAxes))
            {
                foreach (List<Point3d> axis in selectedAxes)
                {
                    e.Display.DrawDottedPolyline(axis, Color.Yellow, false);
                }
            }
        }

        protected override void PostDrawObjects(DrawEventArgs e)
        {
            base.PostDrawObjects(e);

            if (ShouldRefresh)
            {
                Refresh();
            }

            if (e.Viewport.DisplayMode.SupportsShading)
            {
                foreach (KeyValuePair<DisplayMaterial, Mesh> pair in _meshes)
                {
                    // A member whose Color is Color.Empty gets a material with an empty diffuse
                    // color, so its mesh is not shaded.
                    if (pair.Key.Diffuse == Color.Empty)
                    {
                        continue;
                    }

                    DisplayMaterial material = pair.Key;
                    // For the Ghosted mode, makes a copy at 0.5 front and back transparency so the
                    // cached shared material stays opaque in other modes. The copy is created
                    // again on every frame.
                    if (e.Viewport.DisplayMode.EnglishName == "Ghosted")
                    {
                        material = new DisplayMaterial(pair.Key);
                        material.Transparency = 0.5;
                        material.BackTransparency = 0.5;
                    }
                    e.Display.DrawMeshShaded(pair.Value, material);
                }
            }

            foreach (KeyValuePair<Color, List<TextEntity>> pair in _labels)
            {
                foreach (TextEntity label in pair.Value)
                {
                    e.Display.DrawAnnotation(label, pair.Key);
                }
            }

            foreach (KeyValuePair<Color, List<Curve>> pair in _curves)
            {
                // Operation curves are 3 wide when selected (yellow), 2 while dragged (gray) and 1
                // otherwise.
                int thickness = 1;
                if (pair.Key == Color.Yellow)
                {
                    thickness = 3;
                }
                if (pair.Key == Color.Gray)
                {
                    thickness = 2;
                }

                foreach (Curve curve in pair.Value)
                {
                    e.Display.DrawCurve(curve, pair.Key, thickness);
                }
            }

            foreach (KeyValuePair<Color, List<Curve>> pair in _outlines)
            {
                // Outlines are 2 wide for both selected and dragged members, and 1 for any other
                // color.
                int thickness = 1;
                if (pair.Key == Color.Yellow)
                {
                    thickness = 2;
                }
                if (pair.Key == Color.Gray)
                {
                    thickness = 2;
                }

                foreach (Curve outline in pair.Value)
                {
                    e.Display.DrawCurve(outline, pair.Key, thickness);
                }
            }

            foreach (KeyValuePair<Color, List<List<Point3d>>> pair in _axes)
            {
                // Selected axes are drawn in the overlay.
                if (pair.Key == Color.Yellow)
                {
                    continue;
                }

                foreach (List<Point3d> axis in pair.Value)
                {
                    // The last argument false leaves each axis polyline open.
                    e.Display.DrawDottedPolyline(axis, pair.Key, false);
                }
            }
        }
    }
}
