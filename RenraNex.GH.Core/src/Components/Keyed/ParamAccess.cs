/*
 * ParamAccess lets component code read inputs and write outputs by string key instead of by
 * position, on top of Grasshopper's IGH_DataAccess. Two ParamRegistry instances turn keys into
 * runtime indices, one for inputs and one for outputs; a null index makes every setter here return
 * without writing anything. The Item, List and typed factory methods only build accessor objects
 * that hold the key and this instance, and those accessors call back through the internal index,
 * read and message helpers. Errors and warnings go both into local lists and onto the owning
 * component as runtime messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Parameters.Hints;
using Rhino.Geometry;
using System.Drawing;

namespace RenraNex.GH.Core.Components.Keyed
{
    /// <summary>
    /// Provides named parameter access for Grasshopper components.
    /// Eliminates fragile positional parameter coupling.
    /// </summary>
    public class ParamAccess
    {
        /// <summary>
        /// Every read and write in this class goes through this data access object by integer
        /// index, so each key must be resolved through a registry before it is used.
        /// </summary>
        private readonly IGH_DataAccess _da;
        /// <summary>
        /// Resolves input keys; accessors reach it only through GetInputRuntimeIndex.
        /// </summary>
        private readonly ParamRegistry _inputs;
        /// <summary>
        /// Resolves output keys for the setters and for CanSet and IsOutputVisible.
        /// </summary>
        private readonly ParamRegistry _outputs;
        private readonly GH_Component _component;
        /// <summary>
        /// Starts empty when the instance is built, so HasErrors reflects only errors reported
        /// through this instance.
        /// </summary>
        private readonly List<string> _errors;
        private readonly List<string> _warnings;

        public ParamAccess(IGH_DataAccess da, ParamRegistry inputs, ParamRegistry outputs, GH_Component component)
        {
            _da = da;
            _inputs = inputs;
            _outputs = outputs;
            _component = component;
            _errors = new List<string>();
            _warnings = new List<string>();
        }

        /// <summary>
        /// Becomes true after the first AddError call and stays true, because nothing in this class
        /// removes entries.
        /// </summary>
        public bool HasErrors => _errors.Count > 0;
        /// <summary>
        /// Returns null when the registry gives no runtime index for the key, so a caller must
        /// check for null before reading data.
        /// </summary>
        internal int? GetInputRuntimeIndex(string key) => _inputs.GetRuntimeIndex(key);
        /// <summary>
        /// Passes straight through to the data access object and returns its success flag. The
        /// accessors use this method, and GetDataList below, so they never hold the IGH_DataAccess
        /// themselves.
        /// </summary>
        internal bool GetData<T>(int index, ref T value) => _da.GetData(index, ref value);
        internal bool GetDataList<T>(int index, System.Collections.Generic.List<T> values) => _da.GetDataList(index, values);
        /// <summary>
        /// Each call both stores the message and raises it on the component at Error level, so it
        /// shows on the canvas. The same text added twice is stored and raised twice.
        /// </summary>
        internal void AddError(string message)
        {
            _errors.Add(message);
            _component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
        }

        /// <summary>
        /// Works like AddError but at Warning level, and warnings do not affect HasErrors.
        /// </summary>
        internal void AddWarning(string message)
        {
            _warnings.Add(message);
            _component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message);
        }

        #region Typed Value Accessors - Scalar Values

        /// <summary>
        /// The constraint requires TGoo to be a GH_Goo&lt;TValue&gt; with a parameterless
        /// constructor, which lets the accessor work through a goo wrapper whose value type is
        /// TValue. Each call returns a new accessor, and the key is not checked here.
        /// </summary>
        public Accessors.GooItemAccessor<TGoo, TValue> Item<TGoo, TValue>(string key)
            where TGoo : Grasshopper.Kernel.Types.GH_Goo<TValue>, new()
        {
            return new Accessors.GooItemAccessor<TGoo, TValue>(key, this);
        }

        public Accessors.GooListAccessor<TGoo, TValue> List<TGoo, TValue>(string key)
            where TGoo : Grasshopper.Kernel.Types.GH_Goo<TValue>, new()
        {
            return new Accessors.GooListAccessor<TGoo, TValue>(key, this);
        }

        /// <summary>
        /// Unlike Item, this accessor has no goo type parameter, so the value is requested as
        /// TValue with no wrapper type named.
        /// </summary>
        public Accessors.ItemAccessor<TValue> ItemDirect<TValue>(string key)
        {
            return new Accessors.ItemAccessor<TValue>(key, this);
        }

        public Accessors.ListAccessor<TValue> ListDirect<TValue>(string key)
        {
            return new Accessors.ListAccessor<TValue>(key, this);
        }

        /// <summary>
        /// Each typed helper in this region only fixes the goo type and value pair. For example,
        /// Integer("count") is the same as Item&lt;GH_Integer, int&gt;("count").
        /// </summary>
        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Boolean, bool> Boolean(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Boolean, bool>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Integer, int> Integer(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Integer, int>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Number, double> Number(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Number, double>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_String, string> Text(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_String, string>(key);
        }

        /// <summary>
        /// Point is the only single-value helper that uses the direct path instead of a goo
        /// wrapper.
        /// </summary>
        public Accessors.ItemAccessor<global::Rhino.Geometry.Point3d> Point(string key)
        {
            return ItemDirect<global::Rhino.Geometry.Point3d>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Vector, global::Rhino.Geometry.Vector3d> Vector(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Vector, global::Rhino.Geometry.Vector3d>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Plane, global::Rhino.Geometry.Plane> Plane(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Plane, global::Rhino.Geometry.Plane>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Line, global::Rhino.Geometry.Line> Line(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Line, global::Rhino.Geometry.Line>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Curve, global::Rhino.Geometry.Curve> Curve(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Curve, global::Rhino.Geometry.Curve>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Brep, global::Rhino.Geometry.Brep> Brep(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Brep, global::Rhino.Geometry.Brep>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Mesh, global::Rhino.Geometry.Mesh> Mesh(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Mesh, global::Rhino.Geometry.Mesh>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Transform, global::Rhino.Geometry.Transform> Transform(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Transform, global::Rhino.Geometry.Transform>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Interval, global::Rhino.Geometry.Interval> Interval(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Interval, global::Rhino.Geometry.Interval>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Box, global::Rhino.Geometry.Box> Box(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Box, global::Rhino.Geometry.Box>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Colour, System.Drawing.Color> Colour(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Colour, System.Drawing.Color>(key);
        }

        public Accessors.GooItemAccessor<Grasshopper.Kernel.Types.GH_Guid, System.Guid> Guid(string key)
        {
            return Item<Grasshopper.Kernel.Types.GH_Guid, System.Guid>(key);
        }

        #endregion

        #region Typed Value Accessors - Lists

        /// <summary>
        /// The list helpers mirror the single-value helpers one for one, and each builds a list
        /// accessor for the same goo and value pair.
        /// </summary>
        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Boolean, bool> BooleanList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Boolean, bool>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Integer, int> IntegerList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Integer, int>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Number, double> NumberList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Number, double>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_String, string> TextList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_String, string>(key);
        }

        /// <summary>
        /// As with Point, PointList uses the direct list accessor rather than a goo wrapper.
        /// </summary>
        public Accessors.ListAccessor<global::Rhino.Geometry.Point3d> PointList(string key)
        {
            return ListDirect<global::Rhino.Geometry.Point3d>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Vector, global::Rhino.Geometry.Vector3d> VectorList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Vector, global::Rhino.Geometry.Vector3d>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Plane, global::Rhino.Geometry.Plane> PlaneList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Plane, global::Rhino.Geometry.Plane>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Line, global::Rhino.Geometry.Line> LineList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Line, global::Rhino.Geometry.Line>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Curve, global::Rhino.Geometry.Curve> CurveList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Curve, global::Rhino.Geometry.Curve>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Brep, global::Rhino.Geometry.Brep> BrepList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Brep, global::Rhino.Geometry.Brep>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Mesh, global::Rhino.Geometry.Mesh> MeshList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Mesh, global::Rhino.Geometry.Mesh>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Transform, global::Rhino.Geometry.Transform> TransformList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Transform, global::Rhino.Geometry.Transform>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Interval, global::Rhino.Geometry.Interval> IntervalList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Interval, global::Rhino.Geometry.Interval>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Box, global::Rhino.Geometry.Box> BoxList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Box, global::Rhino.Geometry.Box>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Colour, System.Drawing.Color> ColourList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Colour, System.Drawing.Color>(key);
        }

        public Accessors.GooListAccessor<Grasshopper.Kernel.Types.GH_Guid, global::System.Guid> GuidList(string key)
        {
            return List<Grasshopper.Kernel.Types.GH_Guid, global::System.Guid>(key);
        }

        #endregion

        #region Output Setters

        /// <summary>
        /// If the output key has no runtime index, the value is dropped without an error or
        /// warning. When the index exists, the value, including null, goes straight to SetData.
        /// </summary>
        public void SetOutput(string key, object value)
        {
            var index = _outputs.GetRuntimeIndex(key);
            if (index == null)
                return;

            _da.SetData(index.Value, value);
        }

        /// <summary>
        /// C# chooses this overload over the object one when the argument's static type is IGH_Goo.
        /// The missing-index handling is the same.
        /// </summary>
        public void SetOutput(string key, Grasshopper.Kernel.Types.IGH_Goo goo)
        {
            var index = _outputs.GetRuntimeIndex(key);
            if (index == null)
                return;

            _da.SetData(index.Value, goo);
        }

        /// <summary>
        /// ToList enumerates the sequence once, here, before it is handed on. A null sequence makes
        /// ToList throw, but only after the index check has passed.
        /// </summary>
        public void SetOutputList(string key, IEnumerable<object> values)
        {
            var index = _outputs.GetRuntimeIndex(key);
            if (index == null)
                return;

            _da.SetDataList(index.Value, values.ToList());
        }

        /// <summary>
        /// This overload is chosen when the sequence's static type is IEnumerable&lt;IGH_Goo&gt;.
        /// Otherwise it behaves exactly like the object overload.
        /// </summary>
        public void SetOutputList(string key, IEnumerable<Grasshopper.Kernel.Types.IGH_Goo> goos)
        {
            var index = _outputs.GetRuntimeIndex(key);
            if (index == null)
                return;

            _da.SetDataList(index.Value, goos.ToList());
        }

        /// <summary>
        /// Sets an output only if the value is not null.
        /// </summary>
        public void SetIfNotNull(string key, object value)
        {
            // The null check comes before the index lookup, so a null value leaves the output
            // untouched. SetOutput, by contrast, would pass the null on to SetData.
            if (value == null)
                return;

            var index = _outputs.GetRuntimeIndex(key);
            if (index == null)
                return;

            _da.SetData(index.Value, value);
        }

        /// <summary>
        /// Sets an output list only if it contains items.
        /// </summary>
        public void SetListIfAny<T>(string key, IEnumerable<T> values)
        {
            // The sequence is enumerated even when the output turns out to have no runtime index.
            // An empty result returns early and does not write an empty list, so whatever the
            // output already holds is left as it is.
            var list = values.ToList();
            if (list.Count == 0)
                return;

            // The index is looked up only after the empty check, so an absent output costs one
            // enumeration and no lookup when the list is empty.
            var index = _outputs.GetRuntimeIndex(key);
            if (index == null)
                return;

            _da.SetDataList(index.Value, list);
        }

        #endregion

        #region Visibility Checks

        /// <summary>
        /// Checks if an output should be computed (for lazy evaluation).
        /// </summary>
        public bool CanSet(string key)
        {
            // Uses the same null-index test as the setters. When this returns false, any SetOutput
            // call for the key would do nothing, so callers can skip work whose result would be
            // dropped.
            return _outputs.GetRuntimeIndex(key) != null;
        }

        /// <summary>
        /// Checks if an input parameter is visible.
        /// </summary>
        public bool IsInputVisible(string key)
        {
            // Visibility comes from the registry's IsVisible and is a separate query from
            // GetRuntimeIndex, which decides whether reads and writes happen.
            return _inputs.IsVisible(key);
        }

        /// <summary>
        /// Checks if an output parameter is visible.
        /// </summary>
        public bool IsOutputVisible(string key)
        {
            // Answers from the output registry in the same way, independent of CanSet's
            // runtime-index check.
            return _outputs.IsVisible(key);
        }

        #endregion
    }
}
