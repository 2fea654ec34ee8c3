/*
 * Lets Grasshopper component code read and write parameters by string key instead of by position,
 * by wrapping one IGH_DataAccess handle. Keys are turned into runtime indices through two
 * ParamRegistry instances, one for inputs and one for outputs. The accessor objects returned by
 * Item, List, Option and the typed shortcuts keep a reference to this instance. They call back
 * into its internal members to resolve indices and specs, fetch data and report problems. Errors
 * and warnings are stored here and also posted to the owning component, and the output setters
 * quietly skip any key that has no runtime index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Components.Keyed.Accessors;
using STUDIO.GH.Components.Keyed.Specs;

namespace STUDIO.GH.Components.Keyed
{
    public class ParamAccess
    {
        /// <summary>
        /// All reads and writes go through this handle, so an instance is tied to the data access
        /// object it was built with.
        /// </summary>
        private readonly IGH_DataAccess _da;
        private readonly ParamRegistry _inputs;
        private readonly ParamRegistry _outputs;
        private readonly GH_Component _component;
        /// <summary>
        /// Both lists only grow and are never cleared here, so once AddError has run, HasErrors
        /// stays true for the rest of this instance's life.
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
        /// Reflects only messages sent through AddError, not runtime messages the component posted
        /// directly.
        /// </summary>
        public bool HasErrors => _errors.Count > 0;

        /// <summary>
        /// Returns null when the input registry gives no runtime index for the key, so accessors
        /// must check for null before passing a value to GetData or GetDataList.
        /// </summary>
        internal int? GetInputRuntimeIndex(string key) => _inputs.GetRuntimeIndex(key);
        /// <summary>
        /// GetData and GetDataList are thin pass-throughs that let accessors read data without the
        /// handle being public; they return whatever the underlying call returns.
        /// </summary>
        internal bool GetData<T>(int index, ref T value) => _da.GetData(index, ref value);
        internal bool GetDataList<T>(int index, List<T> values) => _da.GetDataList(index, values);
        /// <summary>
        /// Lets an accessor fetch the input's spec as a specific spec class, with the registry
        /// deciding whether the key and type match.
        /// </summary>
        internal bool TryGetInputSpec<TSpec>(string key, out TSpec spec) where TSpec : class, IParamSpec
            => _inputs.TryGetSpec(key, out spec);

        /// <summary>
        /// Records the message first and then shows it on the component, so HasErrors and the
        /// visible message stay in step.
        /// </summary>
        internal void AddError(string message)
        {
            _errors.Add(message);
            _component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
        }

        /// <summary>
        /// Same pattern as AddError, at warning level; warnings do not affect HasErrors.
        /// </summary>
        internal void AddWarning(string message)
        {
            _warnings.Add(message);
            _component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message);
        }

        /// <summary>
        /// The constraints tie the goo wrapper to its value type and allow the accessor to
        /// construct TGoo instances; creating the accessor reads no data.
        /// </summary>
        public GooItemAccessor<TGoo, TValue> Item<TGoo, TValue>(string key)
            where TGoo : GH_Goo<TValue>, new()
        {
            return new GooItemAccessor<TGoo, TValue>(key, this);
        }
        /// <summary>
        /// Shorthand that pairs the condition goo type with its ICondition value type for a given
        /// T.
        /// </summary>
        public GooItemAccessor<STUDIO.GH.Params.GH_Condition<T>, STUDIO.Core.Conditions.ICondition<T>> Condition<T>(string key)
            => Item<STUDIO.GH.Params.GH_Condition<T>, STUDIO.Core.Conditions.ICondition<T>>(key);

        public GooListAccessor<TGoo, TValue> List<TGoo, TValue>(string key)
            where TGoo : GH_Goo<TValue>, new()
        {
            return new GooListAccessor<TGoo, TValue>(key, this);
        }

        /// <summary>
        /// Direct accessors work with TValue itself rather than a goo wrapper; Point and PointList
        /// below use them instead of goo accessors.
        /// </summary>
        public ItemAccessor<TValue> ItemDirect<TValue>(string key)
        {
            return new ItemAccessor<TValue>(key, this);
        }

        public ListAccessor<TValue> ListDirect<TValue>(string key)
        {
            return new ListAccessor<TValue>(key, this);
        }

        public OptionAccessor<TValue> Option<TValue>(string key)
        {
            return new OptionAccessor<TValue>(key, this);
        }

        /// <summary>
        /// Adds only an enum constraint and returns the same OptionAccessor that Option would.
        /// </summary>
        public OptionAccessor<TValue> Enum<TValue>(string key)
            where TValue : System.Enum
        {
            return Option<TValue>(key);
        }

        /// <summary>
        /// Typed shortcuts, each pairing a Grasshopper goo type with the value it wraps, for
        /// example Number gives a GH_Number accessor yielding double.
        /// </summary>
        public GooItemAccessor<GH_Boolean, bool> Boolean(string key) => Item<GH_Boolean, bool>(key);
        public GooItemAccessor<GH_Integer, int> Integer(string key) => Item<GH_Integer, int>(key);
        public GooItemAccessor<GH_Number, double> Number(string key) => Item<GH_Number, double>(key);
        public GooItemAccessor<GH_String, string> Text(string key) => Item<GH_String, string>(key);
        public ItemAccessor<Rhino.Geometry.Point3d> Point(string key) => ItemDirect<Rhino.Geometry.Point3d>(key);
        public GooItemAccessor<GH_Vector, Rhino.Geometry.Vector3d> Vector(string key) => Item<GH_Vector, Rhino.Geometry.Vector3d>(key);
        public GooItemAccessor<GH_Plane, Rhino.Geometry.Plane> Plane(string key) => Item<GH_Plane, Rhino.Geometry.Plane>(key);
        public GooItemAccessor<GH_Line, Rhino.Geometry.Line> Line(string key) => Item<GH_Line, Rhino.Geometry.Line>(key);
        public GooItemAccessor<GH_Curve, Rhino.Geometry.Curve> Curve(string key) => Item<GH_Curve, Rhino.Geometry.Curve>(key);
        public GooItemAccessor<GH_Brep, Rhino.Geometry.Brep> Brep(string key) => Item<GH_Brep, Rhino.Geometry.Brep>(key);
        public GooItemAccessor<GH_Mesh, Rhino.Geometry.Mesh> Mesh(string key) => Item<GH_Mesh, Rhino.Geometry.Mesh>(key);
        public GooItemAccessor<GH_Transform, Rhino.Geometry.Transform> Transform(string key) => Item<GH_Transform, Rhino.Geometry.Transform>(key);
        public GooItemAccessor<GH_Interval, Rhino.Geometry.Interval> Interval(string key) => Item<GH_Interval, Rhino.Geometry.Interval>(key);
        public GooItemAccessor<GH_Box, Rhino.Geometry.Box> Box(string key) => Item<GH_Box, Rhino.Geometry.Box>(key);
        public GooItemAccessor<GH_Colour, System.Drawing.Color> Colour(string key) => Item<GH_Colour, System.Drawing.Color>(key);
        public GooItemAccessor<GH_Guid, System.Guid> Guid(string key) => Item<GH_Guid, System.Guid>(key);

        /// <summary>
        /// List counterparts of the item shortcuts above, with the same goo and value pairings.
        /// </summary>
        public GooListAccessor<GH_Boolean, bool> BooleanList(string key) => List<GH_Boolean, bool>(key);
        public GooListAccessor<GH_Integer, int> IntegerList(string key) => List<GH_Integer, int>(key);
        public GooListAccessor<GH_Number, double> NumberList(string key) => List<GH_Number, double>(key);
        public GooListAccessor<GH_String, string> TextList(string key) => List<GH_String, string>(key);
        public ListAccessor<Rhino.Geometry.Point3d> PointList(string key) => ListDirect<Rhino.Geometry.Point3d>(key);
        public GooListAccessor<GH_Vector, Rhino.Geometry.Vector3d> VectorList(string key) => List<GH_Vector, Rhino.Geometry.Vector3d>(key);
        public GooListAccessor<GH_Plane, Rhino.Geometry.Plane> PlaneList(string key) => List<GH_Plane, Rhino.Geometry.Plane>(key);
        public GooListAccessor<GH_Line, Rhino.Geometry.Line> LineList(string key) => List<GH_Line, Rhino.Geometry.Line>(key);
        public GooListAccessor<GH_Curve, Rhino.Geometry.Curve> CurveList(string key) => List<GH_Curve, Rhino.Geometry.Curve>(key);
        public GooListAccessor<GH_Brep, Rhino.Geometry.Brep> BrepList(string key) => List<GH_Brep, Rhino.Geometry.Brep>(key);
        public GooListAccessor<GH_Mesh, Rhino.Geometry.Mesh> MeshList(string key) => List<GH_Mesh, Rhino.Geometry.Mesh>(key);
        public GooListAccessor<GH_Transform, Rhino.Geometry.Transform> TransformList(string key) => List<GH_Transform, Rhino.Geometry.Transform>(key);
        public GooListAccessor<GH_Interval, Rhino.Geometry.Interval> IntervalList(string key) => List<GH_Interval, Rhino.Geometry.Interval>(key);
        public GooListAccessor<GH_Box, Rhino.Geometry.Box> BoxList(string key) => List<GH_Box, Rhino.Geometry.Box>(key);
        public GooListAccessor<GH_Colour, System.Drawing.Color> ColourList(string key) => List<GH_Colour, System.Drawing.Color>(key);
        public GooListAccessor<GH_Guid, System.Guid> GuidList(string key) => List<GH_Guid, System.Guid>(key);

        /// <summary>
        /// With no runtime index for the key, nothing is set and no error or warning is recorded.
        /// </summary>
        public void SetOutput(string key, object value)
        {
            var index = _outputs.GetRuntimeIndex(key);
            if (index == null) return;
            _da.SetData(index.Value, value);
        }

        /// <summary>
        /// Overload resolution picks this version when the argument's static type is IGH_Goo or a
        /// type implementing it.
        /// </summary>
        public void SetOutput(string key, IGH_Goo goo)
        {
            var index = _outputs.GetRuntimeIndex(key);
            if (index == null) return;
            _da.SetData(index.Value, goo);
        }

        /// <summary>
        /// The sequence is copied into a list before it is handed to SetDataList.
        /// </summary>
        public void SetOutputList(string key, IEnumerable<object> values)
        {
            var index = _outputs.GetRuntimeIndex(key);
            if (index == null) return;
            _da.SetDataList(index.Value, values.ToList());
        }

        /// <summary>
        /// Because IEnumerable is covariant, a List&lt;GH_Number&gt; binds to this overload as the
        /// more specific match rather than to the object version.
        /// </summary>
        public void SetOutputList(string key, IEnumerable<IGH_Goo> goos)
        {
            var index = _outputs.GetRuntimeIndex(key);
            if (index == null) return;
            _da.SetDataList(index.Value, goos.ToList());
        }

        /// <summary>
        /// The null check comes before the index lookup, so a null value leaves the output unset
        /// even when the key resolves.
        /// </summary>
        public void SetIfNotNull(string key, object value)
        {
            if (value == null) return;
            var index = _outputs.GetRuntimeIndex(key);
            if (index == null) return;
            _da.SetData(index.Value, value);
        }

        /// <summary>
        /// The sequence is materialised once, up front; an empty result returns with the output
        /// untouched, while two items, for example, reach SetDataList as a two-element list.
        /// </summary>
        public void SetListIfAny<T>(string key, IEnumerable<T> values)
        {
            var list = values.ToList();
            if (list.Count == 0) return;
            var index = _outputs.GetRuntimeIndex(key);
            if (index == null) return;
            _da.SetDataList(index.Value, list);
        }

        /// <summary>
        /// Lets callers skip building an output value when it would be dropped anyway, because the
        /// key has no runtime index.
        /// </summary>
        public bool CanSet(string key)
        {
            return _outputs.GetRuntimeIndex(key) != null;
        }

        /// <summary>
        /// Visibility is decided entirely by the registry for each side.
        /// </summary>
        public bool IsInputVisible(string key)
        {
            return _inputs.IsVisible(key);
        }

        public bool IsOutputVisible(string key)
        {
            return _outputs.IsVisible(key);
        }
    }
}
