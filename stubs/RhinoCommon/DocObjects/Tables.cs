// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// Document tables: objects (with Guid ids, selection, events and undo entries), layers, styles, line types, hatch patterns, fonts.
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
    public enum LayerTableEventType { Added = 0, Deleted = 1, Undeleted = 2, Modified = 3, Sorted = 4, Current = 5 }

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
        public RhinoDoc Document => Doc;
        public int Count => Items.Count;
        public int ActiveCount => Items.Count(i => !i.IsDeleted);
        public T this[int index] => Items[index];
        protected int AddItem(T item) { item.Index = Items.Count; Items.Add(item); return item.Index; }
        public T FindIndex(int index) => index >= 0 && index < Items.Count ? Items[index] : null;
        public T FindId(Guid id) => Items.FirstOrDefault(i => i.Id == id);
        public T FindName(string name) => Items.FirstOrDefault(i => !i.IsDeleted && string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LayerTable : CommonComponentTable<Layer>
    {
        int _current;
        internal LayerTable(RhinoDoc doc) { Doc = doc; AddItem(new Layer { Name = "Default" }); }
        public int CurrentLayerIndex { get => _current; set { if (value >= 0 && value < Count) { _current = value; Doc.RaiseLayerEvent(LayerTableEventType.Current, value, null, Items[value]); } } }
        public Layer CurrentLayer => Items[_current];
        public bool SetCurrentLayerIndex(int layerIndex, bool quiet) { CurrentLayerIndex = layerIndex; return true; }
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
        public int Add(string layerName, Color layerColor) => Add(new Layer { Name = layerName, Color = layerColor });
        public int Add() => Add(new Layer { Name = "Layer " + (Count + 1).ToString("00") });
        /// <summary>Index of the layer with this full path ("Parent::Child"), or notFoundReturnValue.</summary>
        public int FindByFullPath(string layerPath, int notFoundReturnValue)
        {
            var l = Items.FirstOrDefault(x => !x.IsDeleted && string.Equals(x.FullPath, layerPath, StringComparison.OrdinalIgnoreCase));
            return l?.Index ?? notFoundReturnValue;
        }
        public int Find(Guid layerId, bool ignoreDeletedLayers) => Items.FirstOrDefault(l => l.Id == layerId && !(ignoreDeletedLayers && l.IsDeleted))?.Index ?? -1;
        public Layer FindName(string layerName, int startIndex) => FindName(layerName);
        public bool Modify(Layer newSettings, int layerIndex, bool quiet)
        {
            if (layerIndex < 0 || layerIndex >= Count) return false;
            var old = Items[layerIndex];
            var n = newSettings.Duplicate(); n.Index = layerIndex; n.Id = old.Id; n.Parent = old.Parent;
            Items[layerIndex] = n;
            Doc.RaiseLayerEvent(LayerTableEventType.Modified, layerIndex, old, n);
            return true;
        }
        public bool Delete(int layerIndex, bool quiet)
        {
            if (layerIndex < 0 || layerIndex >= Count || layerIndex == _current) return false;
            foreach (var o in Doc.Objects.FindByLayer(Items[layerIndex])) Doc.Objects.Delete(o, true);
            Items[layerIndex].IsDeleted = true;
            Doc.RaiseLayerEvent(LayerTableEventType.Deleted, layerIndex, Items[layerIndex], null);
            return true;
        }
    }

    public class DimStyleTable : CommonComponentTable<DimensionStyle>
    {
        int _current;
        internal DimStyleTable(RhinoDoc doc) { Doc = doc; AddItem(new DimensionStyle { Name = "Default" }); }
        public DimensionStyle Current => Items[_current];
        public int CurrentIndex => _current;
        public bool SetCurrent(int index, bool quiet) { if (index < 0 || index >= Count) return false; _current = index; return true; }
        public int Add(DimensionStyle dimstyle, bool reference)
        {
            if (dimstyle == null || string.IsNullOrEmpty(dimstyle.Name) || FindName(dimstyle.Name) != null) return -1;
            return AddItem(dimstyle);
        }
        public int Add(string name) => Add(new DimensionStyle { Name = name }, false);
        public int Add(string name, bool reference) => Add(new DimensionStyle { Name = name }, reference);
        public DimensionStyle Find(Guid id, bool ignoreDeleted) => FindId(id);
        public bool Modify(DimensionStyle newSettings, int dimstyleIndex, bool quiet)
        {
            if (dimstyleIndex < 0 || dimstyleIndex >= Count) return false;
            newSettings.Index = dimstyleIndex; Items[dimstyleIndex] = newSettings;
            return true;
        }
        public bool Modify(DimensionStyle newSettings, Guid dimstyleId, bool quiet) => Modify(newSettings, FindId(dimstyleId)?.Index ?? -1, quiet);
    }

    public class LinetypeTable : CommonComponentTable<Linetype>
    {
        internal LinetypeTable(RhinoDoc doc) { Doc = doc; AddItem(new Linetype { Name = "Continuous" }); }
        public string ContinuousLinetypeName => "Continuous";
        public int CurrentLinetypeIndex { get; set; } = -1;
        public Linetype CurrentLinetype => FindIndex(CurrentLinetypeIndex);
        public int Add(Linetype linetype) => linetype == null || string.IsNullOrEmpty(linetype.Name) || FindName(linetype.Name) != null ? -1 : AddItem(linetype);
        public int Add(string name, IEnumerable<double> segmentLengths) => Add(new Linetype { Name = name, PatternLength = segmentLengths.Sum(Math.Abs) });
        /// <summary>Index of the line type with this name, or -1.</summary>
        public int Find(string name) => FindName(name)?.Index ?? -1;
        public int Find(string name, bool ignoreDeletedLinetypes) => Find(name);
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
        public int CurrentHatchPatternIndex { get; set; }
        public int Add(HatchPattern pattern) => pattern == null || string.IsNullOrEmpty(pattern.Name) || FindName(pattern.Name) != null ? -1 : AddItem(pattern);
        public int Find(string name, bool ignoreDeleted) => FindName(name)?.Index ?? -1;
    }

    public class FontTable : IEnumerable<Font>
    {
        readonly List<Font> _fonts = new[] { "Arial", "Courier New", "Segoe UI", "Times New Roman", "Consolas" }.Select(n => new Font(n)).ToList();
        internal FontTable() { }
        public int Count => _fonts.Count;
        public Font this[int index] => _fonts[index];
        public int FindOrCreate(string face, bool bold, bool italic)
        {
            var i = _fonts.FindIndex(f => string.Equals(f.FamilyName, face, StringComparison.OrdinalIgnoreCase));
            if (i >= 0) return i;
            _fonts.Add(new Font(face) { Bold = bold, Italic = italic });
            return _fonts.Count - 1;
        }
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
        public RhinoDoc Document => _doc;
        /// <summary>Number of objects that are not deleted.</summary>
        public int Count => _objects.Count(o => !o.IsDeleted);
        public int ObjectCount(ObjectEnumeratorSettings filter) => GetObjectList(filter).Count();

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
        public Guid Add(GeometryBase geometry) => Add(geometry, null);
        public Guid Add(GeometryBase geometry, ObjectAttributes attributes) => geometry == null || !geometry.IsValid ? Guid.Empty : AddObject(RhinoObject.Create(geometry.Duplicate()), attributes).Id;
        public Guid AddCurve(Curve curve) => Add(curve, null);
        public Guid AddCurve(Curve curve, ObjectAttributes attributes) => Add(curve, attributes);
        public Guid AddBrep(Brep brep) => Add(brep, null);
        public Guid AddBrep(Brep brep, ObjectAttributes attributes) => Add(brep, attributes);
        public Guid AddSurface(Surface surface) => Add(surface, null);
        public Guid AddSurface(Surface surface, ObjectAttributes attributes) => Add(surface, attributes);
        public Guid AddExtrusion(Extrusion extrusion) => Add(extrusion, null);
        public Guid AddExtrusion(Extrusion extrusion, ObjectAttributes attributes) => Add(extrusion, attributes);
        public Guid AddMesh(Mesh mesh) => Add(mesh, null);
        public Guid AddMesh(Mesh mesh, ObjectAttributes attributes) => Add(mesh, attributes);
        public Guid AddPoint(Point3d point) => Add(new Geometry.Point(point), null);
        public Guid AddPoint(Point3d point, ObjectAttributes attributes) => Add(new Geometry.Point(point), attributes);
        public Guid AddLine(Point3d from, Point3d to) => Add(new LineCurve(from, to), null);
        public Guid AddLine(Point3d from, Point3d to, ObjectAttributes attributes) => Add(new LineCurve(from, to), attributes);
        public Guid AddLine(Line line) => Add(new LineCurve(line), null);
        public Guid AddLine(Line line, ObjectAttributes attributes) => Add(new LineCurve(line), attributes);
        public Guid AddPolyline(IEnumerable<Point3d> points) => Add(new PolylineCurve(points), null);
        public Guid AddPolyline(IEnumerable<Point3d> points, ObjectAttributes attributes) => Add(new PolylineCurve(points), attributes);
        public Guid AddCircle(Circle circle) => Add(new ArcCurve(circle), null);
        public Guid AddCircle(Circle circle, ObjectAttributes attributes) => Add(new ArcCurve(circle), attributes);
        public Guid AddArc(Arc arc) => Add(new ArcCurve(arc), null);
        public Guid AddText(TextEntity text) => Add(text, null);
        public Guid AddText(TextEntity text, ObjectAttributes attributes) => Add(text, attributes);
        public Guid AddText(string text, Plane plane, double height, string fontName, bool bold, bool italic)
            => Add(new TextEntity { PlainText = text, Plane = plane, TextHeight = height, Font = new Font(fontName) { Bold = bold, Italic = italic } }, null);
        public Guid AddHatch(Hatch hatch) => Add(hatch, null);
        public Guid AddHatch(Hatch hatch, ObjectAttributes attributes) => Add(hatch, attributes);

        // ---- find ----
        public RhinoObject FindId(Guid id) => _objects.FirstOrDefault(o => o.Id == id && !o.IsDeleted);
        public RhinoObject Find(Guid id) => FindId(id);
        public RhinoObject Find(uint runtimeSerialNumber) => _objects.FirstOrDefault(o => o.RuntimeSerialNumber == runtimeSerialNumber && !o.IsDeleted);
        public GeometryBase FindGeometry(Guid id) => FindId(id)?.Geometry;
        public RhinoObject[] FindByLayer(Layer layer) => layer == null ? Array.Empty<RhinoObject>() : _objects.Where(o => !o.IsDeleted && o.Attributes.LayerIndex == layer.Index).ToArray();
        public RhinoObject[] FindByLayer(string layerName) => FindByLayer(_doc.Layers.FindName(layerName));
        public RhinoObject[] FindByObjectType(ObjectType filter) => _objects.Where(o => !o.IsDeleted && (o.ObjectType & filter) != 0).ToArray();
        public RhinoObject[] FindByUserString(string key, string value, bool caseSensitive) => _objects.Where(o => !o.IsDeleted && string.Equals(o.Attributes.GetUserString(key), value, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase)).ToArray();
        public IEnumerable<RhinoObject> GetObjectList(ObjectEnumeratorSettings settings) => _objects.Where(settings.Accepts).ToList();
        public IEnumerable<RhinoObject> GetObjectList(ObjectType typeFilter) => GetObjectList(new ObjectEnumeratorSettings { ObjectTypeFilter = typeFilter });
        public IEnumerable<RhinoObject> GetObjectList(Type typeFilter) => _objects.Where(o => !o.IsDeleted && typeFilter.IsInstanceOfType(o)).ToList();
        public IEnumerable<RhinoObject> GetSelectedObjects(bool includeLights, bool includeGrips) => _objects.Where(o => !o.IsDeleted && o.Selected).ToList();
        public IEnumerable<RhinoObject> GetSelectedObjects(ObjectType filter) => _objects.Where(o => !o.IsDeleted && o.Selected && (o.ObjectType & filter) != 0).ToList();
        public BoundingBox BoundingBox { get { var b = BoundingBox.Empty; foreach (var o in this) b.Union(o.GetBoundingBox()); return b; } }

        // ---- delete ----
        public bool Delete(Guid objectId, bool quiet) => Delete(FindId(objectId), quiet);
        public bool Delete(ObjRef objref, bool quiet) => Delete(objref?.Object(), quiet);
        public bool Delete(RhinoObject obj, bool quiet)
        {
            if (obj == null || obj.IsDeleted || obj.Document != _doc) return false;
            if (obj.Selected) SetSelection(new[] { obj }, false);
            Remove(obj);
            _doc.RecordUndo(() => Restore(obj), () => Remove(obj));
            return true;
        }
        public int Delete(IEnumerable<Guid> objectIds, bool quiet) => objectIds.Count(id => Delete(id, quiet));
        public bool Undelete(RhinoObject rhinoObject)
        {
            if (rhinoObject == null || !rhinoObject.IsDeleted) return false;
            Restore(rhinoObject);
            _doc.RecordUndo(() => Remove(rhinoObject), () => Restore(rhinoObject));
            return true;
        }
        public bool Purge(RhinoObject rhinoObject) => rhinoObject != null && _objects.Remove(rhinoObject);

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
        public bool Replace(Guid objectId, Brep brep) => Replace(objectId, (GeometryBase)brep);
        public bool Replace(Guid objectId, Mesh mesh) => Replace(objectId, (GeometryBase)mesh);
        public bool Replace(Guid objectId, TextEntity text) => Replace(objectId, (GeometryBase)text);
        public bool Replace(Guid objectId, Point3d point) => Replace(objectId, new Geometry.Point(point));
        public bool Replace(Guid objectId, Line line) => Replace(objectId, new LineCurve(line));
        public bool Replace(Guid objectId, Polyline polyline) => Replace(objectId, new PolylineCurve(polyline));
        public bool Replace(ObjRef objref, GeometryBase geometry) => objref != null && Replace(objref.ObjectId, geometry);
        public bool Replace(ObjRef objref, Curve curve) => objref != null && Replace(objref.ObjectId, curve);
        public bool Replace(ObjRef objref, Brep brep) => objref != null && Replace(objref.ObjectId, brep);
        public bool Replace(ObjRef objref, Mesh mesh) => objref != null && Replace(objref.ObjectId, mesh);
        public bool Replace(ObjRef objref, Point3d point) => objref != null && Replace(objref.ObjectId, point);
        public Guid Transform(Guid objectId, Transform xform, bool deleteOriginal)
        {
            var o = FindId(objectId);
            if (o == null) return Guid.Empty;
            var g = o.Geometry.Duplicate(); g.Transform(xform);
            if (deleteOriginal) { o.Attrs.Transform(xform); return Replace(objectId, g) ? objectId : Guid.Empty; }
            var a = o.Attributes.Duplicate(); a.ObjectId = Guid.Empty; a.Transform(xform);
            return Add(g, a);
        }
        public Guid Transform(ObjRef objref, Transform xform, bool deleteOriginal) => Transform(objref.ObjectId, xform, deleteOriginal);
        public Guid Duplicate(Guid objectId) => Transform(objectId, Geometry.Transform.Identity, false);

        // ---- attributes ----
        public bool ModifyAttributes(Guid objectId, ObjectAttributes newAttributes, bool quiet) => ModifyAttributes(FindId(objectId), newAttributes, quiet);
        public bool ModifyAttributes(ObjRef objref, ObjectAttributes newAttributes, bool quiet) => ModifyAttributes(objref?.Object(), newAttributes, quiet);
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
        public bool Hide(Guid objectId, bool ignoreLayerMode) => SetMode(FindId(objectId), ObjectMode.Hidden);
        public bool Show(Guid objectId, bool ignoreLayerMode) => SetMode(FindId(objectId), ObjectMode.Normal);
        public bool Lock(Guid objectId, bool ignoreLayerMode) => SetMode(FindId(objectId), ObjectMode.Locked);
        public bool Unlock(Guid objectId, bool ignoreLayerMode) => SetMode(FindId(objectId), ObjectMode.Normal);
        bool SetMode(RhinoObject o, ObjectMode mode)
        {
            if (o == null) return false;
            var a = o.Attributes.Duplicate(); a.Mode = mode; a.Visible = mode != ObjectMode.Hidden;
            return ModifyAttributes(o, a, true);
        }

        // ---- selection ----
        internal void SetSelection(IEnumerable<RhinoObject> objects, bool on)
        {
            var changed = objects.Where(o => o != null && !o.IsDeleted && o.Selected != on && (!on || o.IsSelectable())).Distinct().ToArray();
            if (changed.Length == 0) return;
            foreach (var o in changed) o.Selected = on;
            if (on) RhinoDoc.RaiseSelectObjects(_doc, new RhinoObjectSelectionEventArgs(_doc, changed, on)); else RhinoDoc.RaiseDeselectObjects(_doc, new RhinoObjectSelectionEventArgs(_doc, changed, on));
        }
        public bool Select(Guid objectId) => Select(objectId, true);
        public bool Select(Guid objectId, bool select) { var o = FindId(objectId); if (o == null) return false; SetSelection(new[] { o }, select); return true; }
        public bool Select(Guid objectId, bool select, bool syncHighlight) => Select(objectId, select);
        public bool Select(ObjRef objref) => objref != null && Select(objref.ObjectId, true);
        public bool Select(ObjRef objref, bool select) => objref != null && Select(objref.ObjectId, select);
        public int Select(IEnumerable<Guid> objectIds) => Select(objectIds, true);
        public int Select(IEnumerable<Guid> objectIds, bool select)
        {
            var objs = objectIds.Select(FindId).Where(o => o != null).ToList();
            SetSelection(objs, select);
            return objs.Count;
        }
        public int Select(IEnumerable<ObjRef> objRefs) => Select(objRefs.Select(r => r.ObjectId));
        public int UnselectAll() => UnselectAll(false);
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
