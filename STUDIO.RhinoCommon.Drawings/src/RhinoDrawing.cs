/*
 * Holds a flat list of drawing elements and passes display, bake, transform and duplicate calls to
 * each element in list order. It also caches the union bounding box for the last plane requested.
 * Adding elements or transforming clears that cache, so the next GetBoundingBox call recomputes
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Drawings.DrawingElements;

namespace STUDIO.RhinoCommon.Drawings
{
    public class RhinoDrawing
    {
        /// <summary>
        /// Each add replaces this with a new list instead of appending in place, so a list handed
        /// out earlier does not change after later adds.
        /// </summary>
        public IReadOnlyList<IRhinoDrawingElement> Elements { get; private set; } = Array.Empty<IRhinoDrawingElement>();

        public RhinoDrawing() { }

        public RhinoDrawing(IEnumerable<IRhinoDrawingElement> elements)
        {
            Elements = elements.ToList();
        }

        public void AddElements(IEnumerable<IRhinoDrawingElement> elements)
        {
            var list = Elements.ToList();
            list.AddRange(elements);
            Elements = list;
            InvalidateBoundingBoxCache();
        }

        public void AddElement(IRhinoDrawingElement element)
        {
            AddElements([element]);
        }

        /// <summary>
        /// This cache and the plane below hold a single result. A call with a different plane
        /// recomputes the box and overwrites both.
        /// </summary>
        private BoundingBox? _boundingBoxCache;
        private Plane _boundingBoxCachePlane;

        // Call this method whenever Elements is modified to invalidate the cached bounding box.
        private void InvalidateBoundingBoxCache()
        {
            _boundingBoxCache = null;
        }

        public BoundingBox GetBoundingBox(Plane plane)
        {
            if (_boundingBoxCache.HasValue && _boundingBoxCachePlane.Equals(plane))
            {
                return _boundingBoxCache.Value;
            }

            // Starting from BoundingBox.Empty means a drawing with no elements returns an empty
            // box.
            var bb = BoundingBox.Empty;
            foreach (var e in Elements)
            {
                bb.Union(e.GetBoundingBox(plane));
            }
            _boundingBoxCache = bb;
            _boundingBoxCachePlane = plane;
            return bb;
        }

        public void Display(DisplayPipeline pipeline)
        {
            foreach (var e in Elements) e.Display(pipeline);
        }

        public void Bake(ObjectAttributes att)
        {
            foreach (var e in Elements) e.Bake(att);
        }

        public void Transform(Transform transform)
        {
            foreach (var e in Elements) e.Transform(transform);
            InvalidateBoundingBoxCache();
        }

        public RhinoDrawing Duplicate()
        {
            // Builds a new drawing from a duplicate of each element. The copy starts with no
            // cached bounding box.
            return new RhinoDrawing(Elements.Select(e => e.Duplicate()));
        }
    }
}
