// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// Document tables: objects (with Guid ids, selection, events and undo entries), layers, styles, line types, hatch patterns, fonts.
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
    public enum LayerTableEventType { Added = 0, Modified = 3, Current = 5 }

    public class LayerTableEventArgs : EventArgs
    {
        internal LayerTableEventArgs(RhinoDoc doc, LayerTableEventType type, int index, Layer oldState, Layer newState) { Document = doc; EventType = type; LayerIndex = index; OldState = oldState; NewState = newState; }
        public RhinoDoc Document { get; }
        public LayerTableEventType EventType { get; }
        public int LayerIndex { get; }
        public Layer OldState { get; }
        public Layer NewState { get; }
    }

    /// <summary>A list of table entries with their index set on add.</summary>
    public abstract class CommonComponentTable<T> : IEnumerable<T> where T : ModelComponent
    {
        internal readonly List<T> Items = new List<T>();
        internal RhinoDoc Doc;
        public int Count => Items.Count;
        public T this[int index] => Items[index];
        protected int AddItem(T item) { item.Index = Items.Count; Items.Add(item); return item.Index; }
        public T FindName(string name) => Items.FirstOrDefault(i => !i.IsDeleted && string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LayerTable : CommonComponentTable<Layer>
    {
        int _current;
        internal LayerTable(RhinoDoc doc) { Doc = doc; AddItem(new Layer { Name = "Default" }); }
        public int CurrentLayerIndex { get => _current; set { if (value >= 0 && value < Count) { _current = value; Doc.RaiseLayerEvent(LayerTableEventType.Current, value, null, Items[value]); } } }
        public int Add(Layer layer)
        {
            if (layer == null || string.IsNullOrEmpty(layer.Name)) return -1;
            var l = layer.Duplicate();
            l.Parent = Items.FirstOrDefault(p => p.Id == l.ParentLayerId);
            if (FindByFullPath(l.FullPath, -1) >= 0) return -1;
            var i = AddItem(l);
            Doc.RaiseLayerEvent(LayerTableEventType.Added, i, null, l);
            return i;
        }
        /// <summary>Index of the layer with this full path ("Parent::Child"), or notFoundReturnValue.</summary>
        public int FindByFullPath(string layerPath, int notFoundReturnValue)
        {
            var l = Items.FirstOrDefault(x => !x.IsDeleted && string.Equals(x.FullPath, layerPath, StringComparison.OrdinalIgnoreCase));
            return l?.Index ?? notFoundReturnValue;
        }
        public int Find(Guid layerId, bool ignoreDeletedLayers) => Items.FirstOrDefault(l => l.Id == layerId && !(ignoreDeletedLayers && l.IsDeleted))?.Index ?? -1;
    }

    public class DimStyleTable : CommonComponentTable<DimensionStyle>
    {
        int _current;
        internal DimStyleTable(RhinoDoc doc) { Doc = doc; AddItem(new DimensionStyle { Name = "Default" }); }
        /// <summary>
        /// Nothing here changes the current index, so Current is always the first entry, the
        /// "Default" style; RhinoCommon's table has SetCurrent to switch it.
        /// </summary>
        public DimensionStyle Current => Items[_current];
        public int Add(DimensionStyle dimstyle, bool reference)
        {
            // The reference argument is ignored, and the style passed in is stored itself rather
            // than a copy; in RhinoCommon reference marks an entry that is not saved with the
            // document.
            if (dimstyle == null || string.IsNullOrEmpty(dimstyle.Name) || FindName(dimstyle.Name) != null) return -1;
            return AddItem(dimstyle);
        }
    }

    public class LinetypeTable : CommonComponentTable<Linetype>
    {
        internal LinetypeTable(RhinoDoc doc) { Doc = doc; AddItem(new Linetype { Name = "Continuous" }); }
        public string ContinuousLinetypeName => "Continuous";
        public int Add(Linetype linetype) => linetype == null || string.IsNullOrEmpty(linetype.Name) || FindName(linetype.Name) != null ? -1 : AddItem(linetype);
        /// <summary>
        /// Only the summed absolute segment length is kept as PatternLength; unlike RhinoCommon, no
        /// dash and gap segments are stored, so two different patterns with the same total look
        /// alike here.
        /// </summary>
        public int Add(string name, IEnumerable<double> segmentLengths) => Add(new Linetype { Name = name, PatternLength = segmentLengths.Sum(Math.Abs) });
        /// <summary>Index of the line type with this name, or -1.</summary>
        public int Find(string name) => FindName(name)?.Index ?? -1;
        /// <summary>Adds Rhino's standard line types that are missing.</summary>
        public bool LoadDefaultLinetypes()
        {
            foreach (var n in new[] { "Border", "Center", "DashDot", "Dashed", "Dots", "Hidden" })
                if (FindName(n) == null) AddItem(new Linetype { Name = n, PatternLength = 1 });
            return true;
        }
    }

    public class HatchPatternTable : CommonComponentTable<HatchPattern>
    {
        internal HatchPatternTable(RhinoDoc doc)
        {
            Doc = doc;
            AddItem(HatchPattern.Defaults.Solid); AddItem(HatchPattern.Defaults.Hatch1);
        }
        public int Add(HatchPattern pattern) => pattern == null || string.IsNullOrEmpty(pattern.Name) || FindName(pattern.Name) != null ? -1 : AddItem(pattern);
    }

    public class FontTable : IEnumerable<Font>
    {
        readonly List<Font> _fonts = new[] { "Arial", "Courier New", "Segoe UI", "Times New Roman", "Consolas" }.Select(n => new Font(n)).ToList();
        internal FontTable() { }
        public IEnumerator<Font> GetEnumerator() => _fonts.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The document's objects. Adds, deletes, replaces and attribute changes raise RhinoDoc events and are undoable.</summary>
    public partial class ObjectTable : IEnumerable<RhinoObject>
    {
        readonly RhinoDoc _doc;
        readonly List<RhinoObject> _objects = new List<RhinoObject>();
        static uint _serial;
        internal ObjectTable(RhinoDoc doc) { _doc = doc; }
        /// <summary>Number of objects that are not deleted.</summary>
        public int Count => _objects.Count(o => !o.IsDeleted);

        // ---- add ----
        internal RhinoObject AddObject(RhinoObject o, ObjectAttributes attributes, bool raise = true)
        {
            o.Id = attributes != null && attributes.ObjectId != Guid.Empty && FindId(attributes.ObjectId) == null ? attributes.ObjectId : Guid.NewGuid();
            o.Document = _doc; o.RuntimeSerialNumber = ++_serial;
            o.Attrs = attributes?.Duplicate() ?? _doc.CreateDefaultAttributes();
            o.Attrs.ObjectId = o.Id;
            _objects.Add(o);
            _doc.RecordUndo(() => Remove(o), () => Restore(o));
            if (raise) RhinoDoc.RaiseAddRhinoObject(_doc, new RhinoObjectEventArgs(o));
            return o;
        }
        void Remove(RhinoObject o) { o.IsDeleted = true; o.Selected = false; RhinoDoc.RaiseDeleteRhinoObject(_doc, new RhinoObjectEventArgs(o)); }
        void Restore(RhinoObject o) { o.IsDeleted = false; RhinoDoc.RaiseUndeleteRhinoObject(_doc, new RhinoObjectEventArgs(o)); }
        public Guid Add(GeometryBase geometry, ObjectAttributes attributes) => geometry == null || !geometry.IsValid ? Guid.Empty : AddObject(RhinoObject.Create(geometry.Duplicate()), attributes).Id;
        public Guid AddCurve(Curve curve) => Add(curve, null);
        public Guid AddCurve(Curve curve, ObjectAttributes attributes) => Add(curve, attributes);
        public Guid AddBrep(Brep brep, ObjectAttributes attributes) => Add(brep, attributes);
        public Guid AddMesh(Mesh mesh) => Add(mesh, null);
        public Guid AddPoint(Point3d point) => Add(new Geometry.Point(point), null);
        public Guid AddLine(Point3d from, Point3d to) => Add(new LineCurve(from, to), null);
        public Guid AddLine(Line line) => Add(new LineCurve(line), null);
        public Guid AddText(TextEntity text, ObjectAttributes attributes) => Add(text, attributes);

        // ---- find ----
        public RhinoObject FindId(Guid id) => _objects.FirstOrDefault(o => o.Id == id && !o.IsDeleted);
        public RhinoObject Find(Guid id) => FindId(id);
        public RhinoObject[] FindByLayer(Layer layer) => layer == null ? Array.Empty<RhinoObject>() : _objects.Where(o => !o.IsDeleted && o.Attributes.LayerIndex == layer.Index).ToArray();
        public IEnumerable<RhinoObject> GetObjectList(ObjectEnumeratorSettings settings) => _objects.Where(settings.Accepts).ToList();
        /// <summary>
        /// Both flags are ignored here: every selected object that is not deleted is returned,
        /// whereas RhinoCommon uses them to include or leave out lights and grips.
        /// </summary>
        public IEnumerable<RhinoObject> GetSelectedObjects(bool includeLights, bool includeGrips) => _objects.Where(o => !o.IsDeleted && o.Selected).ToList();

        // ---- delete ----
        public bool Delete(Guid objectId, bool quiet) => Delete(FindId(objectId), quiet);
        /// <summary>
        /// The quiet flag is ignored by each Delete overload in this stub; in RhinoCommon it stops
        /// error messages from being shown.
        /// </summary>
        public bool Delete(ObjRef objref, bool quiet) => Delete(objref?.Object(), quiet);
        public bool Delete(RhinoObject obj, bool quiet)
        {
            if (obj == null || obj.IsDeleted || obj.Document != _doc) return false;
            if (obj.Selected) SetSelection(new[] { obj }, false);
            Remove(obj);
            _doc.RecordUndo(() => Restore(obj), () => Remove(obj));
            return true;
        }

        // ---- replace ----
        /// <summary>Swaps the geometry of an object; the new object keeps the id and attributes.</summary>
        public bool Replace(Guid objectId, GeometryBase geometry) => geometry != null && Replace(objectId, RhinoObject.Create(geometry.Duplicate()));
        /// <summary>Puts a (custom) object in the place of another; it takes the old id and attributes, and keeps its own user data.</summary>
        public bool Replace(ObjRef objref, RhinoObject newObject) => objref != null && Replace(objref.ObjectId, newObject, newObject?.Attrs);
        bool Replace(Guid objectId, RhinoObject n, ObjectAttributes own = null)
        {
            var old = FindId(objectId);
            if (old == null || n == null) return false;
            n.Id = old.Id; n.Document = _doc; n.RuntimeSerialNumber = ++_serial; n.Attrs = old.Attrs; n.Selected = old.Selected;
            if (own != null) { n.Attrs = old.Attrs.Duplicate(); foreach (var u in own.UserData) { own.UserData.Remove(u); n.Attrs.UserData.Add(u); } }
            int i = _objects.IndexOf(old);
            void Swap(RhinoObject from, RhinoObject to)
            {
                _objects[_objects.IndexOf(from)] = to;
                RhinoDoc.RaiseReplaceRhinoObject(_doc, new RhinoReplaceObjectEventArgs(_doc, from, to));
            }
            Swap(old, n);
            _doc.RecordUndo(() => Swap(n, old), () => Swap(old, n));
            return true;
        }
        public bool Replace(Guid objectId, Curve curve) => Replace(objectId, (GeometryBase)curve);
        public bool Replace(Guid objectId, Point3d point) => Replace(objectId, new Geometry.Point(point));

        /// <summary>
        /// The quiet flag is ignored here, and the object is not checked against this document as
        /// Delete checks it.
        /// </summary>
        public bool ModifyAttributes(RhinoObject obj, ObjectAttributes newAttributes, bool quiet)
        {
            if (obj == null || newAttributes == null) return false;
            var old = obj.Attrs;
            var n = newAttributes.Duplicate(); n.ObjectId = obj.Id;
            void Set(ObjectAttributes from, ObjectAttributes to)
            {
                obj.Attrs = to;
                RhinoDoc.RaiseModifyObjectAttributes(_doc, new RhinoModifyObjectAttributesEventArgs(_doc, obj, from, to));
            }
            Set(old, n);
            _doc.RecordUndo(() => Set(n, old), () => Set(old, n));
            return true;
        }

        // ---- selection ----
        internal void SetSelection(IEnumerable<RhinoObject> objects, bool on)
        {
            var changed = objects.Where(o => o != null && !o.IsDeleted && o.Selected != on && (!on || o.IsSelectable())).Distinct().ToArray();
            if (changed.Length == 0) return;
            foreach (var o in changed) o.Selected = on;
            if (on) RhinoDoc.RaiseSelectObjects(_doc, new RhinoObjectSelectionEventArgs(_doc, changed, on)); else RhinoDoc.RaiseDeselectObjects(_doc, new RhinoObjectSelectionEventArgs(_doc, changed, on));
        }
        public int Select(IEnumerable<Guid> objectIds) => Select(objectIds, true);
        public int Select(IEnumerable<Guid> objectIds, bool select)
        {
            var objs = objectIds.Select(FindId).Where(o => o != null).ToList();
            SetSelection(objs, select);
            return objs.Count;
        }
        public int UnselectAll() => UnselectAll(false);
        /// <summary>
        /// The flag is ignored here: every selected object is cleared and counted.
        /// </summary>
        public int UnselectAll(bool ignorePersistentSelections)
        {
            var sel = _objects.Where(o => o.Selected).ToList();
            foreach (var o in sel) o.Selected = false;
            RhinoDoc.RaiseDeselectAllObjects(_doc, new RhinoDeselectAllObjectsEventArgs(_doc, sel.Count));
            return sel.Count;
        }

        public IEnumerator<RhinoObject> GetEnumerator() => _objects.Where(o => !o.IsDeleted).ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
