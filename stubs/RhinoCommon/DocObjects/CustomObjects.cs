// Stand-in for RhinoCommon (Rhino is not available here): plug-in defined document objects, plain data only.
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input.Custom;
using System.Collections.Generic;

namespace Rhino.DocObjects.Custom
{
    /// <summary>A mesh object whose class a plug-in defines; it holds the given mesh itself (not a copy).</summary>
    public abstract class CustomMeshObject : MeshObject
    {
        protected CustomMeshObject() { }
        protected CustomMeshObject(Mesh mesh) { Geom = mesh; }
        protected virtual void OnDraw(DrawEventArgs e) { }
    }
}

namespace Rhino.DocObjects.Custom
{
    /// <summary>A curve object whose class a plug-in defines; it holds the given curve itself (not a copy).</summary>
    public abstract class CustomCurveObject : CurveObject
    {
        protected CustomCurveObject() { }
        protected CustomCurveObject(Curve curve) { Geom = curve; }
        /// <summary>True while the object is being dragged (never here: there is no interactive transform).</summary>
        public bool HasDynamicTransform => false;
        protected virtual IEnumerable<ObjRef> OnPick(PickContext context) => new[] { new ObjRef(this) };
        protected virtual void OnDraw(DrawEventArgs e) { }
        protected virtual void OnTransform(Transform transform) => Geom?.Transform(transform);
        protected virtual void OnDuplicate(RhinoObject source) { }
        protected virtual bool GetTightBoundingBox(ref BoundingBox tightBox, bool growBox, Transform xform)
        {
            var g = Geom?.Duplicate(); if (g == null) return false;
            g.Transform(xform); var b = g.GetBoundingBox(true);
            if (growBox) tightBox.Union(b); else tightBox = b;
            return b.IsValid;
        }
        protected virtual BoundingBox GetBoundingBox(RhinoViewport viewport) => Geom?.GetBoundingBox(true) ?? BoundingBox.Empty;
    }
}

namespace Rhino.Input.Custom
{
    /// <summary>What a pick in a view looks at (no views pick here).</summary>
    public class PickContext
    {
    }
}
