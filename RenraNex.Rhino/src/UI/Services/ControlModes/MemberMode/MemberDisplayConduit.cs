/*
 * Draws members in Rhino viewports as shaded meshes, text labels, operation curves and outlines.
 * Display data is cached per member id as members are added, and RefreshInternal rebuilds the
 * drawable geometry from the visible members only, grouping it into dictionaries keyed by material
 * or color. PostDrawObjects draws those groups on every redraw, and CalculateBoundingBox reports
 * the combined box of the visible members. Changes to members or to their states reach the screen
 * only after a refresh.
 */
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Rhino.Data;
using RenraNex.UI.ViewModels.Services.ControlModes;
using STUDIO.Core.Visualization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.Rhino.UI.Services.ControlModes.MemberMode
{
    public class MemberDisplayConduit : RenraNexObjectDisplayConduit<Member>
    {
        private BoundingBox _boundingBox;
        /// <summary>
        /// Static, so one material cache is shared by every conduit instance; ClearInternal empties
        /// it on each refresh, and GetMaterial fills it again while meshes are grouped.
        /// </summary>
        private static Dictionary<Color, DisplayMaterial> _materialDictionary = new Dictionary<Color, DisplayMaterial>();

        /// <summary>
        /// Replaced as a whole on each refresh and holds one merged mesh per material.
        /// </summary>
        private Dictionary<DisplayMaterial, Mesh> _meshes = new Dictionary<DisplayMaterial, Mesh>();
        private Dictionary<Color, List<TextEntity>> _labels = new Dictionary<Color, List<TextEntity>>();
        private Dictionary<Color, List<Curve>> _curves = new Dictionary<Color, List<Curve>>();
        private Dictionary<Color, List<Curve>> _outlines = new Dictionary<Color, List<Curve>>();
        /// <summary>
        /// Keeps each member's display geometry between refreshes, so unchanged members are not
        /// rebuilt; a forced refresh empties it.
        /// </summary>
        private Dictionary<Guid, MemberDisplayData> _displayData = new Dictionary<Guid, MemberDisplayData>();

        public MemberDisplayConduit()
        {
            // Drawing starts as soon as the conduit is created, and only in model space viewports.
            Enabled = true;
            SpaceFilter = ActiveSpace.ModelSpace;
        }

        public override void Add(Member renraNexObject)
        {
            base.Add(renraNexObject);
            // An entry with the same id is replaced, so adding a changed member again rebuilds its
            // cached geometry.
            _displayData[renraNexObject.Id] = new MemberDisplayData(renraNexObject); 
        }

        public override void Remove(Guid renraNexObjectId)
        {
            base.Remove(renraNexObjectId);
            _displayData.Remove(renraNexObjectId); 
        }

        public override void Clear()
        {
            _displayData.Clear();
            base.Clear(); 
        }

        public override void SetDisplayState(Guid renraNexObjectId, ControlState displayState)
        {
            base.SetDisplayState(renraNexObjectId, displayState);
        }

        /// <summary>
        /// With force set, the cache is emptied, so every visible member's display data is rebuilt
        /// below from the current member.
        /// </summary>
        protected override void RefreshInternal(bool force)
        {
            // Setup
            ClearInternal();

            // Force a rebuild
            if (force)
            {
                _displayData.Clear(); 
            }

            // Build render meshes
            var objectsToRender =
                from m in _objects.Values
                where _objectStates.ContainsKey(m.Id) && _objectStates[m.Id].Visible
                select m;

            // With nothing visible the groups stay empty after ClearInternal, so no meshes, labels
            // or curves are drawn.
            if (!objectsToRender.Any())
            {
                return;
            }

            List<MemberDisplayData> displayedMembers = new List<MemberDisplayData>();
            foreach (var m in objectsToRender)
            {
                MemberDisplayData data;
                // A cache miss covers members whose data was dropped by a forced refresh or that
                // never passed through Add; the new data is stored for later refreshes.
                if (_displayData.TryGetValue(m.Id, out data))
                {
                    displayedMembers.Add(data);
                }
                else
                {
                    // Add it here just in case
                    MemberDisplayData newData = new MemberDisplayData(m);
                    _displayData[m.Id] = newData; 
                    displayedMembers.Add(newData);
                }
            }
                

            // Get all the rhino geometry here
            _boundingBox = BuildBoundingBox(displayedMembers);
            // All four builders walk the same list of visible members, so every drawn group
            // matches the current visibility and selection.
            _meshes = BuildMeshes(displayedMembers);
            _labels = BuildLabels(displayedMembers);
            _curves = BuildOperationCurves(displayedMembers);
            _outlines = BuildOutlineCurves(displayedMembers);
        }

        public void ClearInternal()
        {
            _meshes.Clear();
            _labels.Clear();
            _curves.Clear();
            _outlines.Clear();
            // The material cache is static, so clearing it here also affects other instances;
            // GetMaterial recreates materials on demand.
            _materialDictionary.Clear();
        }

        private DisplayMaterial GetMaterial(Color color)
        {
            if (!_materialDictionary.TryGetValue(color, out DisplayMaterial material))
            {
                material = new DisplayMaterial(color);
                _materialDictionary.Add(color, material);
            }
            return material;
        }

        /// <summary>
        /// Color for labels and operation curves: yellow when selected, otherwise a contrast to the
        /// member's fill, white over a color that is not light at the 0.5 threshold and black over
        /// a light one. Invisible members give Color.Empty.
        /// </summary>
        private Color GetHighlightColor(MemberDisplayData data)
        {
            var state = _objectStates[data.MemberId]; 

            if (!state.Visible)
            {
                return System.Drawing.Color.Empty; 
            }

            if (state.Selected)
            {
                return System.Drawing.Color.Yellow;
            }

            if (!data.Color.IsLight(0.5))
            {
                return System.Drawing.Color.White; 
            }

            return System.Drawing.Color.Black; 
        }

        /// <summary>
        /// Outline color ignores the fill color: yellow when selected, black otherwise.
        /// </summary>
        private Color GetOutlineColor(MemberDisplayData data)
        {
            var state = _objectStates[data.MemberId];

            if (!state.Visible)
            {
                return System.Drawing.Color.Empty;
            }

            if (state.Selected)
            {
                return System.Drawing.Color.Yellow;
            }

            return Color.Black; 
        }

        private BoundingBox BuildBoundingBox(IEnumerable<MemberDisplayData> values)
        {
            // Built from each member's Min and Max corners; boxes (0,0,0)-(1,1,1) and
            // (2,0,0)-(3,1,1) give (0,0,0)-(3,1,1).
            return new BoundingBox(
                values.SelectMany(value => new List<Point3d>()
                {
                    value.BoundingBox.Min,
                    value.BoundingBox.Max
                }));
        }

        private Dictionary<Color, List<Curve>> BuildOperationCurves(IEnumerable<MemberDisplayData> members)
        {
            Dictionary<Color, List<Curve>> colorCurves = new Dictionary<Color, List<Curve>>(); 
            foreach (var member in members)
            {
                // Members without operation curves are skipped, so no empty color list is created.
                if (member.OperationCurves == null || member.OperationCurves.Count == 0)
                {
                    continue; 
                }

                var curveColor = GetHighlightColor(member); 
                // Curves of all members with the same color share one list, so PostDrawObjects
                // picks a width once per group.
                if (colorCurves.TryGetValue(curveColor, out var curves))
                {
                    curves.AddRange(member.OperationCurves); 
                }
                else
                {
                    // The member's curves are copied into a new list, so AddRange for later
                    // members does not grow the member's own collection.
                    colorCurves.Add(curveColor, new List<Curve>(member.OperationCurves)); 
                }
            }
            return colorCurves; 
        }

        private Dictionary<Color, List<Curve>> BuildOutlineCurves(IEnumerable<MemberDisplayData> displayData)
        {
            Dictionary<Color, List<Curve>> colorCurves = new Dictionary<Color, List<Curve>>();
            foreach (var memberData in displayData)
            {
                if (memberData.MemberOutline == null || memberData.MemberOutline.Count == 0)
                {
                    continue;
                }

                var curveColor = GetOutlineColor(memberData);
                if (colorCurves.TryGetValue(curveColor, out var curves))
                {
                    curves.AddRange(memberData.MemberOutline);
                }
                else
                {
                    colorCurves.Add(curveColor, new List<Curve>(memberData.MemberOutline));
                }
            }
            return colorCurves;
        }

        private Dictionary<Color, List<TextEntity>> BuildLabels(IEnumerable<MemberDisplayData> displayData)
        {
            Dictionary<Color, List<TextEntity>> colorLabels = new Dictionary<Color, List<TextEntity>>();
            foreach (var memberData in displayData)
            {
                if (memberData.MemberLabel == null)
                {
                    continue;
                }

                var highlightColor = GetHighlightColor(memberData); 
                if (colorLabels.TryGetValue(highlightColor, out var labels))
                {
                    labels.Add(memberData.MemberLabel); 
                }
                else
                {
                    colorLabels.Add(highlightColor, new List<TextEntity> { memberData.MemberLabel });
                }
            }

            return colorLabels; 
        }

        private Dictionary<DisplayMaterial, Mesh> BuildMeshes(IEnumerable<MemberDisplayData> members)
        {

            Dictionary<DisplayMaterial, List<Mesh>> materialMeshes = new Dictionary<DisplayMaterial, List<Mesh>>();
            foreach (var memberData in members)
            {
                if (memberData.MemberMesh == null)
                {
                    continue;
                }

                // Members with equal colors get the same cached material, which is what puts them
                // in one group.
                var material = GetMaterial(memberData.Color); 
                if (materialMeshes.TryGetValue(material, out var meshList))
                {
                    meshList.Add(memberData.MemberMesh); 
                }
                else
                {
                    materialMeshes.Add(material, new List<Mesh>() { memberData.MemberMesh });
                }
            }

            Dictionary<DisplayMaterial, Mesh> meshes = new Dictionary<DisplayMaterial, Mesh>();
            foreach (var pair in materialMeshes)
            {
                // Each group is merged into one mesh; two red members and one blue member give two
                // meshes and two draw calls.
                var mesh = new Mesh();
                mesh.Append(pair.Value);
                meshes.Add(pair.Key, mesh);
            }

            return meshes; 
        }

        protected override void CalculateBoundingBox(CalculateBoundingBoxEventArgs e)
        {
            // Uses the box from the last refresh, so zoom extents and clipping take in the drawn
            // members.
            e.IncludeBoundingBox(_boundingBox);
        }

        protected override void PostDrawObjects(DrawEventArgs e)
        {
            base.PostDrawObjects(e);

            // Draw filled meshes
            if (e.Viewport.DisplayMode.SupportsShading)
            {
                foreach (var pair in _meshes)
                {
                    if (pair.Key.Diffuse != Color.Empty)
                    {
                        var material = pair.Key; 
                        // In the Ghosted mode a copy of the cached material is made half
                        // transparent, so the shared material stays opaque for other modes.
                        if (e.Viewport.DisplayMode.EnglishName == "Ghosted")
                        {
                            material = new DisplayMaterial(pair.Key);
                            material.Transparency = 0.5;
                            material.BackTransparency = 0.5;
                        }
                        e.Display.DrawMeshShaded(pair.Value, material);
                    }
                    
                }
            }

            // Draw the text entities
            foreach (var pair in _labels)
            {
                foreach (TextEntity label in pair.Value)
                {
                    e.Display.DrawAnnotation(label, pair.Key);
                }
            }

            foreach (var pair in _curves)
            {
                int width = 1;

                // Selected curves are drawn 3 pixels wide, gray ones 2 and all others 1; the keys
                // match because the color methods return these same named colors.
                if (pair.Key == Color.Yellow)
                    width = 3;
                if (pair.Key == Color.Gray)
                    width = 2;


                foreach (var curve in pair.Value)
                {
                    
                    e.Display.DrawCurve(curve, pair.Key, width);
                }
            }

            foreach (var pair in _outlines)
            {
                int width = 1;

                // Outlines stay thinner than operation curves: 2 pixels when yellow or gray, 1
                // otherwise.
                if (pair.Key == Color.Yellow)
                    width = 2;
                if (pair.Key == Color.Gray)
                    width = 2;

                foreach (var curve in pair.Value)
                {
                    e.Display.DrawCurve(curve, pair.Key, width);
                }
            }
        }
    }
}
