// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
using System.Drawing;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    /// <summary>Per-object settings: name, layer, colours, visibility and user data.</summary>
    public class ObjectAttributes
    {
        UserDataList _userData;
        Dictionary<string, string> _strings = new Dictionary<string, string>();
        public ObjectAttributes() { }
        public Guid ObjectId { get; internal set; }
        public string Name { get; set; }
        public int LayerIndex { get; set; }
        public Color ObjectColor { get; set; } = Color.Black;
        public ObjectColorSource ColorSource { get; set; }
        public Color PlotColor { get; set; } = Color.Black;
        public ObjectPlotColorSource PlotColorSource { get; set; }
        public double PlotWeight { get; set; }
        public ObjectPlotWeightSource PlotWeightSource { get; set; }
        public int LinetypeIndex { get; set; } = -1;
        public ObjectLinetypeSource LinetypeSource { get; set; }
        public int DisplayOrder { get; set; }
        public bool Visible { get; set; } = true;
        public ObjectMode Mode { get; set; }
        public UserDataList UserData => _userData ??= new UserDataList(this);
        public ObjectAttributes Duplicate()
        {
            var a = (ObjectAttributes)MemberwiseClone();
            a._strings = new Dictionary<string, string>(_strings);
            a._userData = _userData?.CopyTo(a);
            return a;
        }
    }

    /// <summary>An object in a document: id, geometry and attributes.</summary>
    public partial class RhinoObject
    {
        internal GeometryBase Geom;
        internal ObjectAttributes Attrs = new ObjectAttributes();
        internal bool Selected;
        protected RhinoObject() { }
        internal static RhinoObject Create(GeometryBase g)
        {
            RhinoObject o = g switch
            {
                Curve _ => new CurveObject(),
                Rhino.Geometry.Point _ => new PointObject(),
                Brep _ => new BrepObject(),
                Extrusion _ => new ExtrusionObject(),
                Surface _ => new SurfaceObject(),
                Mesh _ => new MeshObject(),
                TextEntity _ => new TextObject(),
                Hatch _ => new HatchObject(),
                _ => new RhinoObject(),
            };
            o.Geom = g;
            return o;
        }
        public Guid Id { get; internal set; }
        public RhinoDoc Document { get; internal set; }
        public uint RuntimeSerialNumber { get; internal set; }
        public GeometryBase Geometry => Geom;
        public ObjectAttributes Attributes { get => Attrs; set => Attrs = value?.Duplicate() ?? new ObjectAttributes(); }
        public virtual ObjectType ObjectType => Geom?.ObjectType ?? ObjectType.None;
        public string Name { get => Attrs.Name; set => Attrs.Name = value; }
        public bool IsDeleted { get; internal set; }
        public bool IsHidden => Attrs.Mode == ObjectMode.Hidden || !Attrs.Visible;
        public bool IsLocked => Attrs.Mode == ObjectMode.Locked;
        public bool IsNormal => Attrs.Mode == ObjectMode.Normal && Attrs.Visible;
        public bool Visible => !IsHidden && !IsDeleted;
        public bool IsSelectable() => !IsDeleted && !IsLocked && !IsHidden;
        /// <summary>0 = not selected, 2 = selected.</summary>
        public int IsSelected(bool checkSubObjects) => Selected ? 2 : 0;
        public int Select(bool on) => Select(on, true);
        public int Select(bool on, bool syncHighlight)
        {
            if (Document == null || IsDeleted) return 0;
            if (on && !IsSelectable()) return 0;
            Document.Objects.SetSelection(new[] { this }, on);
            return on ? 1 : 0;
        }
        public bool CommitChanges() => Document?.Objects.ModifyAttributes(this, Attrs, true) ?? false;
        /// <summary>
        /// The description comes from the geometry's class name here, so a NurbsCurve gives
        /// "nurbscurve", or "nurbscurves" when plural; Rhino gives its own descriptions such as
        /// "curve".
        /// </summary>
        public virtual string ShortDescription(bool plural) => (Geom?.GetType().Name.ToLowerInvariant() ?? "object") + (plural ? "s" : "");
        public override string ToString() => $"{GetType().Name} {Id}";
    }

    public class CurveObject : RhinoObject { public Curve CurveGeometry => (Curve)Geom; }
    public class PointObject : RhinoObject { }
    public class BrepObject : RhinoObject { }
    public class SurfaceObject : RhinoObject { }
    public class ExtrusionObject : RhinoObject { }
    public class MeshObject : RhinoObject { public Mesh MeshGeometry => (Mesh)Geom; }
    public class TextObject : RhinoObject { }
    public class HatchObject : RhinoObject { }

    /// <summary>A reference to a document object (and optionally one of its parts).</summary>
    public class ObjRef : IDisposable
    {
        readonly RhinoObject _object;
        public ObjRef(RhinoDoc doc, Guid id) { _object = doc?.Objects.FindId(id); ObjectId = id; }
        public ObjRef(RhinoObject rhinoObject) { _object = rhinoObject; ObjectId = rhinoObject?.Id ?? Guid.Empty; }
        internal ObjRef(RhinoObject rhinoObject, ComponentIndex index) : this(rhinoObject) { GeometryComponentIndex = index; }
        public Guid ObjectId { get; }
        public ComponentIndex GeometryComponentIndex { get; } = ComponentIndex.Unset;
        public RhinoObject Object() => _object;
        /// <summary>
        /// The component index is not used here, so a reference to a brep edge gives null;
        /// RhinoCommon's ObjRef.Curve also returns a referenced brep edge.
        /// </summary>
        public Curve Curve() => _object?.Geometry as Curve;
        public Brep Brep() => _object?.Geometry switch { Brep b => b, Surface s => s.ToBrep(), _ => null };
        public Surface Surface() => _object?.Geometry switch { Brep b when b.FaceList.Count == 1 => b.FaceList[0], Surface s => s, _ => null };
        public Mesh Mesh() => _object?.Geometry as Mesh;
        public Rhino.Geometry.Point Point() => _object?.Geometry as Rhino.Geometry.Point;
        public void Dispose() { }
    }

    public class ObjectEnumeratorSettings
    {
        public bool NormalObjects { get; set; } = true;
        public bool LockedObjects { get; set; } = true;
        public bool HiddenObjects { get; set; }
        public bool DeletedObjects { get; set; }
        public bool SelectedObjectsFilter { get; set; }
        public bool VisibleFilter { get; set; }
        public ObjectType ObjectTypeFilter { get; set; } = ObjectType.AnyObject;
        public int LayerIndexFilter { get; set; } = -1;
        public string NameFilter { get; set; }
        internal bool Accepts(RhinoObject o)
        {
            if (o.IsDeleted) return DeletedObjects;
            if (o.IsHidden && !HiddenObjects) return false;
            if (o.IsLocked && !LockedObjects) return false;
            if (o.IsNormal && !NormalObjects) return false;
            if (SelectedObjectsFilter && !o.Selected) return false;
            if (VisibleFilter && !o.Visible) return false;
            if ((ObjectTypeFilter & o.ObjectType) == 0 && ObjectTypeFilter != ObjectType.AnyObject) return false;
            if (LayerIndexFilter >= 0 && o.Attributes.LayerIndex != LayerIndexFilter) return false;
            if (NameFilter != null && !string.Equals(NameFilter, o.Attributes.Name, StringComparison.OrdinalIgnoreCase)) return false;
            return true;
        }
    }

    public class RhinoObjectEventArgs : EventArgs
    {
        internal RhinoObjectEventArgs(RhinoObject o) { TheObject = o; }
        public RhinoObject TheObject { get; }
    }
    public class RhinoObjectSelectionEventArgs : EventArgs
    {
        internal RhinoObjectSelectionEventArgs(RhinoDoc doc, RhinoObject[] objects, bool selected) { Document = doc; RhinoObjects = objects; Selected = selected; }
        public RhinoDoc Document { get; }
        public RhinoObject[] RhinoObjects { get; }
        public bool Selected { get; }
    }
    public class RhinoDeselectAllObjectsEventArgs : EventArgs
    {
        internal RhinoDeselectAllObjectsEventArgs(RhinoDoc doc, int count) { Document = doc; ObjectCount = count; }
        public RhinoDoc Document { get; }
        public int ObjectCount { get; }
    }
    public class RhinoReplaceObjectEventArgs : EventArgs
    {
        internal RhinoReplaceObjectEventArgs(RhinoDoc doc, RhinoObject oldObject, RhinoObject newObject) { Document = doc; OldRhinoObject = oldObject; NewRhinoObject = newObject; }
        public RhinoDoc Document { get; }
        public RhinoObject OldRhinoObject { get; }
        public RhinoObject NewRhinoObject { get; }
    }
    public class RhinoModifyObjectAttributesEventArgs : EventArgs
    {
        internal RhinoModifyObjectAttributesEventArgs(RhinoDoc doc, RhinoObject o, ObjectAttributes oldAttributes, ObjectAttributes newAttributes) { Document = doc; RhinoObject = o; OldAttributes = oldAttributes; NewAttributes = newAttributes; }
        public RhinoDoc Document { get; }
        public RhinoObject RhinoObject { get; }
        public ObjectAttributes OldAttributes { get; }
        public ObjectAttributes NewAttributes { get; }
    }
}
