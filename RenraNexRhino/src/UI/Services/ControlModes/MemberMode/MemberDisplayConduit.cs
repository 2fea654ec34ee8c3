/*
 * Draws RenraNex members in Rhino model space through a display conduit. Each member passed to Add
 * gets a cached MemberDisplayData. RefreshInternal picks out the visible members, reuses or builds
 * their display data, and regroups the geometry into per-material meshes and per-colour curve and
 * label batches, plus one overall bounding box. Rhino then calls CalculateBoundingBox so views
 * include the members, and PostDrawObjects draws the batches: shaded meshes, then labels,
 * operation curves and outlines. Draw colours come from each member's control state, so a state
 * change shows only after the next refresh.
 */
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNex.Members;
using RenraNex.UI.Utilities;
using RenraNexRhino.Data;
using STUDIO.Core.Geometry;
using STUDIO.Core.Visualization;
using STUDIO.RhinoCommon.Extensions;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexRhino.UI.Services.ControlModes.MemberMode
{
    public class MemberDisplayConduit : RenraNexObjectDisplayConduit<Member>
    {
        /// <summary>
        /// Union of the visible members' boxes, rebuilt on each refresh that finds visible members
        /// and reported to Rhino for view extents.
        /// </summary>
        private BoundingBox _boundingBox;
        /// <summary>
        /// One combined mesh per display material, so all members of one fill colour are shaded in
        /// a single draw call.
        /// </summary>
        private Dictionary<DisplayMaterial, Mesh> _meshes = new Dictionary<DisplayMaterial, Mesh>();
        /// <summary>
        /// Labels, operation curves and outlines are grouped by draw colour, so each group shares
        /// one colour and one line thickness.
        /// </summary>
        private Dictionary<Color, List<TextEntity>> _labels = new Dictionary<Color, List<TextEntity>>();
        private Dictionary<Color, List<Curve>> _curves = new Dictionary<Color, List<Curve>>();
        private Dictionary<Color, List<Curve>> _outlines = new Dictionary<Color, List<Curve>>();

        /// <summary>
        /// Display data cache keyed by member id. Entries survive refreshes unless the refresh is
        /// forced or the member is removed.
        /// </summary>
        private Dictionary<System.Guid, MemberDisplayData> _displayData = new Dictionary<System.Guid, MemberDisplayData>();

        public MemberDisplayConduit() : base()
        {
            Enabled = true;
            SpaceFilter = ActiveSpace.ModelSpace;
        }
        public override void Add(Member renraNexObject)
        {
            base.Add(renraNexObject);
            // Builds display data at once and replaces any cached entry for the same id, so
            // re-adding a member picks up its current geometry.
            _displayData[renraNexObject.Id] = new MemberDisplayData(renraNexObject);
        }

        public override void Remove(System.Guid renraNexObjectId)
        {
            base.Remove(renraNexObjectId);
            _displayData.Remove(renraNexObjectId);
        }

        public override void Clear()
        {
            _displayData.Clear();
            base.Clear();
        }

        /// <summary>
        /// This override does not rebuild the colour batches; they reflect the new state only when
        /// RefreshInternal next runs.
        /// </summary>
        public override void SetDisplayState(System.Guid renraNexObjectId, RenraNex.UI.ViewModels.Services.ControlModes.ControlState displayState)
        {
            base.SetDisplayState(renraNexObjectId, displayState);
        }

        /// <summary>
        /// Rebuilds every draw batch from scratch. With force true, all members' display data is
        /// rebuilt as well; otherwise only members without a cached entry are built.
        /// </summary>
        protected override void RefreshInternal(bool force)
        {
            ClearInternal();

            if (force)
            {
                _displayData.Clear();
            }

            // A member is drawn only if it has a recorded state marked visible; members with no
            // state are skipped.
            var visible = _objects.Values.Where(m => _objectStates.ContainsKey(m.Id) && _objectStates[m.Id].Visible);
            if (!visible.Any())
            {
                // With nothing visible, the batches stay empty and _boundingBox keeps its previous
                // value.
                return;
            }
            var data = new List<MemberDisplayData>();
            foreach (var member in visible)
            {
                if (_displayData.TryGetValue(member.Id, out var existingData))
                {
                    data.Add(existingData);
                }
                else
                {
                    // The assignment inside Add both stores the new data in the cache and collects
                    // it.
                    data.Add(_displayData[member.Id] = new MemberDisplayData(member));
                }
            }

            // These builds can run in any order, because each reads only the collected data, the
            // current states and the material cache emptied above.
            _boundingBox = BuildBoundingBox(data);
            _meshes = BuildMeshes(data);
            _labels = BuildLabels(data);
            _curves = BuildOperationCurves(data);
            _outlines = BuildOutlineCurves(data);
        }

        /// <summary>
        /// Empties the draw batches and the material cache but leaves the display data cache and
        /// bounding box as they are.
        /// </summary>
        public void ClearInternal()
        {
            _meshes.Clear();
            _labels.Clear();
            _curves.Clear();
            _outlines.Clear();
            _materialDictionary.Clear();
        }

        #region Building Methods

        /// <summary>
        /// Material cache keyed by colour. Because it is static, every conduit instance shares it,
        /// and ClearInternal on any instance empties it.
        /// </summary>
        private static Dictionary<Color, DisplayMaterial> _materialDictionary = new Dictionary<Color, DisplayMaterial>();
        /// <summary>
        /// Returns one DisplayMaterial per colour, so members of the same fill colour fall under
        /// the same key in BuildMeshes.
        /// </summary>
        private DisplayMaterial GetMaterial(Color color)
        {
            if (!_materialDictionary.TryGetValue(color, out var material))
            {
                material = new DisplayMaterial(color);
                _materialDictionary.Add(color, material);
            }
            return material;
        }

        /// <summary>
        /// Colour for labels and operation curves. It is yellow when the member is selected;
        /// otherwise it is white when IsLight(0.5) is false for the fill colour and black when it
        /// is true. Hidden members give Color.Empty.
        /// </summary>
        private Color GetHighlightColor(MemberDisplayData data)
        {
            var cs = _objectStates[data.MemberId];
            if (!cs.Visible)
            {
                return Color.Empty;
            }
            if (cs.Selected)
            {
                return Color.Yellow;
            }
            if (!data.Color.IsLight(0.5))
            {
                return Color.White;
            }
            else
            {
                return Color.Black;
            }
        }
        /// <summary>
        /// Outlines ignore the fill colour: they are yellow when selected and black otherwise.
        /// </summary>
        private Color GetOutlineColor(MemberDisplayData data)
        {
            var cs = _objectStates[data.MemberId];
            if (!cs.Visible)
            {
                return Color.Empty;
            }
            if (cs.Selected)
            {
                return Color.Yellow;
            }
            return Color.Black;
        }

        private BoundingBox BuildBoundingBox(IEnumerable<MemberDisplayData> values)
        {
            // Built from the min and max corners of each member box. For example, boxes
            // (0,0,0)-(1,1,1) and (2,0,0)-(3,2,1) give (0,0,0)-(3,2,1).
            return new BoundingBox(values.SelectMany<MemberDisplayData, Point3d>(value => new List<Point3d> { value.BoundingBox.Min, value.BoundingBox.Max }));
        }
        private Dictionary<Color, List<Curve>> BuildOperationCurves(IEnumerable<MemberDisplayData> members)
        {
            var result = new Dictionary<Color, List<Curve>>();
            foreach (var member in members)
            {
                // Members whose detail level dropped the curves have null or empty lists and add
                // nothing.
                if (member.OperationCurves != null && member.OperationCurves.Count != 0)
                {
                    var color = GetHighlightColor(member);
                    if (result.TryGetValue(color, out var list))
                    {
                        list.AddRange(member.OperationCurves);
                    }
                    else
                    {
                        // A new list is made so that later AddRange calls for the same colour do
                        // not extend the member's own cached list.
                        result.Add(color, new List<Curve>(member.OperationCurves));
                    }
                }
            }
            return result;
        }
        private Dictionary<Color, List<Curve>> BuildOutlineCurves(IEnumerable<MemberDisplayData> displayData)
        {
            var result = new Dictionary<Color, List<Curve>>();
            foreach (var member in displayData)
            {
                if (member.MemberOutline != null && member.MemberOutline.Count != 0)
                {
                    var color = GetOutlineColor(member);
                    if (result.TryGetValue(color, out var list))
                    {
                        list.AddRange(member.MemberOutline);
                    }
                    else
                    {
                        // Copied for the same reason as the operation curves.
                        result.Add(color, new List<Curve>(member.MemberOutline));
                    }
                }
            }
            return result;
        }
        private Dictionary<Color, List<TextEntity>> BuildLabels(IEnumerable<MemberDisplayData> displayData)
        {
            var result = new Dictionary<Color, List<TextEntity>>();
            foreach (var member in displayData)
            {
                if (member.MemberLabel != null)
                {
                    var color = GetHighlightColor(member);
                    if (result.TryGetValue(color, out var list))
                    {
                        list.Add(member.MemberLabel);
                    }
                    else
                    {
                        result.Add(color, new List<TextEntity>(1) { member.MemberLabel });
                    }
                }
            }
            return result;
        }
        private Dictionary<DisplayMaterial, Mesh> BuildMeshes(IEnumerable<MemberDisplayData> members)
        {
            var meshesByMaterial = new Dictionary<DisplayMaterial, List<Mesh>>();
            foreach (var member in members)
            {
                // Members without a mesh, such as those at NotDisplayed, are skipped. The material
                // comes from the fill colour, not the highlight colour, so selection does not
                // change mesh shading.
                if (member.MemberMesh != null)
                {
                    var material = GetMaterial(member.Color);
                    if (meshesByMaterial.TryGetValue(material, out var meshList))
                    {
                        meshList.Add(member.MemberMesh);
                    }
                    else
                    {
                        meshesByMaterial.Add(material, new List<Mesh>(1) { member.MemberMesh });
                    }
                }
            }
            var result = new Dictionary<DisplayMaterial, Mesh>();
            foreach (var item in meshesByMaterial)
            {
                // Appends every mesh of one material into a new mesh, leaving the members' cached
                // meshes untouched.
                var mesh = new Mesh();
                mesh.Append(item.Value);
                result.Add(item.Key, mesh);
            }
            return result;
        }
        #endregion Building Methods

        protected override void CalculateBoundingBox(CalculateBoundingBoxEventArgs e)
        {
            // Makes view extents and clipping account for the drawn members.
            e.IncludeBoundingBox(_boundingBox);
        }

        protected override void PostDrawObjects(DrawEventArgs e)
        {
            base.PostDrawObjects(e);

            //Shaded
            if (e.Viewport.DisplayMode.SupportsShading)
            {
                foreach (var displayMeshItem in _meshes)
                {
                    var material = displayMeshItem.Key;
                    // Materials whose diffuse colour is empty are not drawn.
                    if (material.Diffuse != Color.Empty)
                    {
                        var newMaterial = material;
                        // In the mode named Ghosted, a half-transparent copy of the material is
                        // drawn so that the cached material stays opaque.
                        if (e.Viewport.DisplayMode.EnglishName == "Ghosted")
                        {
                            newMaterial = new DisplayMaterial(displayMeshItem.Key);
                            newMaterial.Transparency = 0.5;
                            newMaterial.BackTransparency = 0.5;
                        }
                        e.Display.DrawMeshShaded(displayMeshItem.Value, newMaterial);
                    }
                }
            }

            // Labels
            foreach (var color in _labels)
            {
                // Each label is drawn as an annotation in its group's colour.
                foreach (var curve in color.Value)
                {
                    e.Display.DrawAnnotation(curve, color.Key);
                }
            }

            // Operation Curves
            foreach (var color in _curves)
            {
                // Selected (yellow) curves are drawn 3 pixels wide, gray ones 2, and any other
                // colour 1.
                int thickness = 1;
                if (color.Key == Color.Yellow)
                {
                    thickness = 3;
                }
                if (color.Key == Color.Gray)
                {
                    thickness = 2;
                }
                foreach (var curve in color.Value)
                {
                    e.Display.DrawCurve(curve, color.Key, thickness);
                }
            }

            // outlines
            foreach (var color in _outlines)
            {
                // Outlines are 2 wide for both yellow and gray and 1 otherwise, so selection
                // stands out less here than on operation curves.
                int thickness = 1;
                if (color.Key == Color.Yellow)
                {
                    thickness = 2;
                }
                if (color.Key == Color.Gray)
                {
                    thickness = 2;
                }
                foreach (var curve in color.Value)
                {
                    e.Display.DrawCurve(curve, color.Key, thickness);
                }
            }
        }
    }
}
