// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
using Rhino.Collections;
using Rhino.FileIO;
using Rhino.Geometry;

namespace Rhino.DocObjects.Custom
{
    /// <summary>Plug-in data attached to geometry or object attributes; copied, transformed and archived with them.</summary>
    [Serializable]
    public abstract class UserData : IDisposable
    {
        protected UserData() { }
        public virtual string Description => GetType().Name;
        public virtual bool ShouldWrite => false;
        /// <summary>Accumulated transformation applied to the parent since the data was attached.</summary>
        public Transform Transform { get; set; } = Transform.Identity;
        internal object Parent { get; set; }
        protected virtual void OnDuplicate(UserData source) { }
        protected virtual void OnTransform(Transform transform) => Transform = transform * Transform;
        protected virtual bool Read(BinaryArchiveReader archive) => true;
        protected virtual bool Write(BinaryArchiveWriter archive) => true;
        internal void DoTransform(Transform xform) => OnTransform(xform);
        internal UserData DoDuplicate()
        {
            var copy = (UserData)Activator.CreateInstance(GetType(), true);
            copy.Transform = Transform;
            copy.OnDuplicate(this);
            return copy;
        }
        /// <summary>Round-trips the data through an archive (as saving and opening a file does).</summary>
        internal byte[] DoWrite() { var w = new BinaryArchiveWriter(); return Write(w) ? w.ToArray() : null; }
        internal bool DoRead(byte[] data) => Read(new BinaryArchiveReader(data));
        public void Dispose() { }
    }

}

namespace Rhino.DocObjects.Custom
{
    /// <summary>The user data attached to one parent.</summary>
    public class UserDataList : IEnumerable<UserData>
    {
        readonly object _parent;
        readonly List<UserData> _items = new List<UserData>();
        internal UserDataList(object parent) { _parent = parent; }
        public bool Add(UserData userdata)
        {
            if (userdata == null || _items.Contains(userdata)) return false;
            if (_items.Any(u => u.GetType() == userdata.GetType())) return false;
            userdata.Parent = _parent; _items.Add(userdata);
            return true;
        }
        public bool Remove(UserData userdata) { var r = _items.Remove(userdata); if (r) userdata.Parent = null; return r; }
        public UserData Find(Type userdataType) => _items.FirstOrDefault(u => userdataType.IsInstanceOfType(u));
        internal void TransformAll(Transform xform) { foreach (var u in _items) u.DoTransform(xform); }
        internal UserDataList CopyTo(object parent)
        {
            var l = new UserDataList(parent);
            foreach (var u in _items) l.Add(u.DoDuplicate());
            return l;
        }
        public IEnumerator<UserData> GetEnumerator() => _items.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
