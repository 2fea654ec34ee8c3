/*
 * Keeps an ordered list of parameter specs for a keyed component, a key-to-position lookup, and
 * the set of keys currently shown, and derives everything else from these three. Registration
 * order is the canonical order. A param's runtime index is its position counted over visible specs
 * only, so hiding or showing one shifts the index of every visible spec after it. Builders
 * returned by the Add methods hold this registry and call UpdateKey and UpdateVisibility, which
 * keeps the lookup and the visible set in step with their spec edits. Write and Read persist only
 * the visible set, keyed by spec key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using STUDIO.GH.Components.Keyed.Specs;
using GhParam = Grasshopper.Kernel.Parameters;

namespace STUDIO.GH.Components.Keyed
{
    public class ParamRegistry
    {
        /// <summary>
        /// Registration order. This list is only ever appended to, so the indices stored in
        /// _keyToSpecIndex stay valid.
        /// </summary>
        private readonly List<IParamSpec> _specs = new();
        /// <summary>
        /// Maps each spec key to its position in _specs. A rename moves the entry but keeps the
        /// position.
        /// </summary>
        private readonly Dictionary<string, int> _keyToSpecIndex = new();
        /// <summary>
        /// Keys currently shown on the component. It can also hold keys restored by Read that match
        /// no spec.
        /// </summary>
        private readonly HashSet<string> _visibleKeys = new();

        public IReadOnlyList<IParamSpec> Specs => _specs;
        /// <summary>
        /// Counted by a full scan of the specs on each access, so keys in the visible set that
        /// match no spec are not counted.
        /// </summary>
        public int VisibleCount => _specs.Count(s => IsVisible(s.Key));

        // Internal methods for param builders to notify registry of changes
        internal void UpdateKey(string oldKey, string newKey)
        {
            // Renaming to the same key does nothing, which also stops the duplicate check below
            // from rejecting it.
            if (oldKey == newKey) return;
            // The duplicate check runs before anything changes. A clash therefore leaves both the
            // lookup and the caller's spec untouched, because WithKey only assigns the new key
            // after this method returns.
            if (_keyToSpecIndex.ContainsKey(newKey))
                throw new ArgumentException($"Param with key '{newKey}' already exists");

            // Update lookup dictionary
            if (_keyToSpecIndex.TryGetValue(oldKey, out var index))
            {
                // Reached only for a registered oldKey; an unknown one leaves the registry
                // unchanged. The spec keeps its list position, so a rename does not affect runtime
                // indices.
                _keyToSpecIndex.Remove(oldKey);
                // The new key inherits visibility only if the old key was visible. When Remove
                // returns false the old key was hidden, and the new key stays hidden too.
                _keyToSpecIndex[newKey] = index;

                // Update visibility tracking
                if (_visibleKeys.Remove(oldKey))
                    _visibleKeys.Add(newKey);
            }
        }

        /// <summary>
        /// Unlike SetVisible, this skips the Required check. Builders call it from Hidden before
        /// they change the spec's Visibility, while the spec still reads Required, so going through
        /// SetVisible would throw.
        /// </summary>
        internal void UpdateVisibility(string key, bool visible)
        {
            var currentlyVisible = _visibleKeys.Contains(key);
            if (currentlyVisible == visible) return; // No change needed

            if (visible)
                _visibleKeys.Add(key);
            else
                _visibleKeys.Remove(key);
        }

        #region Registration

        /// <summary>
        /// Appends a spec to the order. A duplicate key throws before any state changes. Specs
        /// marked OptionalHidden stay out of the visible set until SetVisible or InsertAt shows
        /// them.
        /// </summary>
        public void Add(IParamSpec spec)
        {
            if (_keyToSpecIndex.ContainsKey(spec.Key))
                throw new ArgumentException($"Param with key '{spec.Key}' already registered");

            // The current count is the index the spec will occupy once appended; for example, the
            // third spec gets index 2.
            _keyToSpecIndex[spec.Key] = _specs.Count;
            _specs.Add(spec);

            // All non-hidden params start visible
            if (spec.Visibility != ParamVisibility.OptionalHidden)
                _visibleKeys.Add(spec.Key);
        }

        /// <summary>
        /// Creates a spec whose Key equals name, registers it, and returns a builder bound to both
        /// the spec and this registry, so later chained calls update the registry too. Because the
        /// key defaults to the name, a second param with the same name throws unless the first was
        /// given another key with WithKey before the second was added.
        /// </summary>
        public ParamBuilder<TParam> Add<TParam>(
              string name
            , string nickName
            , string description
        )
            where TParam : IGH_Param, new()
        {
            var spec = new ParamSpec<TParam>(name, nickName, description);
            Add(spec);
            return new ParamBuilder<TParam>(spec, this);
        }
        /// <summary>
        /// Shorthand that registers a Condition_Param&lt;T&gt; through the plain spec path, without
        /// a persistent default.
        /// </summary>
        public ParamBuilder<STUDIO.GH.Params.Condition_Param<T>> AddCondition<T>(string name, string nickName, string description)
            => Add<STUDIO.GH.Params.Condition_Param<T>>(name, nickName, description);

        /// <summary>
        /// Works like the single-type Add, but builds a PersistentParamSpec, so the returned
        /// builder also offers WithDefault typed as TValue.
        /// </summary>
        public PersistentParamBuilder<TParam, TGoo, TValue> Add<TParam, TGoo, TValue>(
              string name
            , string nickName
            , string description
        )
            where TParam : GH_PersistentParam<TGoo>, new()
            where TGoo : class, IGH_Goo, new()
        {
            var spec = new PersistentParamSpec<TParam, TGoo, TValue>(name, nickName, description);
            Add(spec);
            return new PersistentParamBuilder<TParam, TGoo, TValue>(spec, this);
        }

        #endregion

        #region Convenience Methods

        /// <summary>
        /// The typed helpers from here on fix the param, goo and value types for common Grasshopper
        /// kinds, and each one forwards to the three-type Add.
        /// </summary>
        public PersistentParamBuilder<GhParam.Param_Boolean, GH_Boolean, bool> AddBoolean(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Boolean, GH_Boolean, bool>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Integer, GH_Integer, int> AddInteger(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Integer, GH_Integer, int>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Number, GH_Number, double> AddNumber(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Number, GH_Number, double>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_String, GH_String, string> AddText(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_String, GH_String, string>(name, nickName, description);

        /// <summary>
        /// Materialises the options once, so the spec and its description see the same sequence.
        /// The spec rejects an empty list and keys that differ only by case.
        /// </summary>
        public OptionParamBuilder<T> AddOption<T>(
              string name
            , string nickName
            , string description
            , IEnumerable<Option<T>> options)
        {
            var optionList = options.ToList();
            var spec = new OptionParamSpec<T>(name, nickName, description, optionList);

            Add(spec);
            return new OptionParamBuilder<T>(spec, this);
        }

        public OptionParamBuilder<T> AddEnum<T>(
              string name
            , string nickName
            , string description)
            where T : Enum
        {
            // Names and values come from two separate calls and are paired by array index, which
            // relies on both listing the members in the same order. For an enum with members Fast
            // and Slow, the options become "Fast" mapped to Fast and "Slow" mapped to Slow.
            var enumValues = Enum.GetNames(typeof(T));
            var values = Enum.GetValues(typeof(T)).Cast<T>().ToArray();

            var optionList = enumValues
                .Select((optionName, index) => Option.Value(optionName, values[index]))
                .ToList();

            return AddOption(name, nickName, description, optionList);
        }

        public PersistentParamBuilder<GhParam.Param_Point, GH_Point, Rhino.Geometry.Point3d> AddPoint(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Point, GH_Point, Rhino.Geometry.Point3d>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Vector, GH_Vector, Rhino.Geometry.Vector3d> AddVector(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Vector, GH_Vector, Rhino.Geometry.Vector3d>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Plane, GH_Plane, Rhino.Geometry.Plane> AddPlane(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Plane, GH_Plane, Rhino.Geometry.Plane>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Line, GH_Line, Rhino.Geometry.Line> AddLine(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Line, GH_Line, Rhino.Geometry.Line>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Curve, GH_Curve, Rhino.Geometry.Curve> AddCurve(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Curve, GH_Curve, Rhino.Geometry.Curve>(name, nickName, description);

        /// <summary>
        /// AddSurface and AddBrep both take Brep values but create different param kinds.
        /// </summary>
        public PersistentParamBuilder<GhParam.Param_Surface, GH_Surface, Rhino.Geometry.Brep> AddSurface(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Surface, GH_Surface, Rhino.Geometry.Brep>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Brep, GH_Brep, Rhino.Geometry.Brep> AddBrep(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Brep, GH_Brep, Rhino.Geometry.Brep>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Mesh, GH_Mesh, Rhino.Geometry.Mesh> AddMesh(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Mesh, GH_Mesh, Rhino.Geometry.Mesh>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Transform, GH_Transform, Rhino.Geometry.Transform> AddTransform(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Transform, GH_Transform, Rhino.Geometry.Transform>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Interval, GH_Interval, Rhino.Geometry.Interval> AddInterval(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Interval, GH_Interval, Rhino.Geometry.Interval>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Box, GH_Box, Rhino.Geometry.Box> AddBox(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Box, GH_Box, Rhino.Geometry.Box>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Colour, GH_Colour, System.Drawing.Color> AddColour(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Colour, GH_Colour, System.Drawing.Color>(name, nickName, description);

        public PersistentParamBuilder<GhParam.Param_Guid, GH_Guid, Guid> AddGuid(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_Guid, GH_Guid, Guid>(name, nickName, description);

        /// <summary>
        /// File paths reuse the GH_String goo and string values, paired with the file path param.
        /// </summary>
        public PersistentParamBuilder<GhParam.Param_FilePath, GH_String, string> AddFilePath(
              string name
            , string nickName
            , string description) =>
            Add<GhParam.Param_FilePath, GH_String, string>(name, nickName, description);

        /// <summary>
        /// Generic and geometry params take no persistent default, so they go through the
        /// single-type Add.
        /// </summary>
        public ParamBuilder<GhParam.Param_GenericObject> AddGeneric(
              string name
            , string nickName
            , string description
        ) => Add<GhParam.Param_GenericObject>(name, nickName, description);

        public ParamBuilder<GhParam.Param_Geometry> AddGeometry(
              string name
            , string nickName
            , string description
        ) => Add<GhParam.Param_Geometry>(name, nickName, description);

        #endregion

        #region Visibility Management

        /// <summary>
        /// Unregistered keys report false unless Read put them in the visible set.
        /// </summary>
        public bool IsVisible(string key)
        {
            return _visibleKeys.Contains(key);
        }

        /// <summary>
        /// GetSpec throws KeyNotFoundException for unknown keys, so only registered params can be
        /// toggled. Required params can be shown but not hidden. Optional ones can go either way,
        /// and asking for the current state changes nothing.
        /// </summary>
        public void SetVisible(string key, bool visible)
        {
            var spec = GetSpec(key);
            if (spec.Visibility == ParamVisibility.Required && !visible)
                throw new InvalidOperationException($"Cannot hide required param '{key}'");

            if (visible)
                _visibleKeys.Add(key);
            else
                _visibleKeys.Remove(key);
        }

        #endregion

        #region Querying

        public IParamSpec GetSpec(string key)
        {
            if (!_keyToSpecIndex.TryGetValue(key, out var index))
                throw new KeyNotFoundException($"No param registered with key '{key}'");
            return _specs[index];
        }

        /// <summary>
        /// Returns false both when the key is unknown and when the spec is registered but is not a
        /// TSpec; in either case spec is null.
        /// </summary>
        public bool TryGetSpec<TSpec>(string key, out TSpec spec) where TSpec : class, IParamSpec
        {
            if (_keyToSpecIndex.TryGetValue(key, out var index))
            {
                spec = _specs[index] as TSpec;
                return spec != null;
            }

            spec = null;
            return false;
        }

        // Get runtime index for currently visible param
        public int? GetRuntimeIndex(string key)
        {
            // Hidden or unknown keys have no runtime index.
            if (!IsVisible(key)) return null;

            // Counts the visible specs that come before the key in registration order. With A
            // visible, B hidden and C visible, C gives 1: A bumps the count and B is skipped.
            var runtimeIndex = 0;
            foreach (var spec in _specs)
            {
                if (spec.Key == key) return runtimeIndex;
                if (IsVisible(spec.Key)) runtimeIndex++;
            }
            // Reached when the key is in the visible set but no spec carries it.
            return null;
        }

        public IEnumerable<IParamSpec> GetVisibleSpecs()
        {
            // Evaluated lazily, so it reflects the visible set at the time of enumeration, not at
            // the time of the call.
            return _specs.Where(s => IsVisible(s.Key));
        }

        /// <summary>
        /// Inverse of GetRuntimeIndex. It walks the specs in order, skips hidden ones, and returns
        /// the one whose visible position matches. With A visible, B hidden and C visible, index 1
        /// returns C. Negative or too-large indices return null.
        /// </summary>
        public IParamSpec GetSpecAtRuntimeIndex(int runtimeIndex)
        {
            var currentRuntima = 0;
            foreach (var spec in _specs)
            {
                if (!IsVisible(spec.Key))
                    continue;

                if (currentRuntima == runtimeIndex)
                    return spec;

                currentRuntima++;
            }

            return null;
        }
        #endregion
        #region Runtime Param Management

        /// <summary>
        /// Gets all insertion points - i.e. the runtime index where each hidden optional param would be inserted.
        /// </summary>
        public Dictionary<string, int> GetInsertionPoints()
        {
            var insertionPoints = new Dictionary<string, int>();

            // Count visible params as we go through specs
            int visibleCount = 0;

            // For each hidden spec that is not Required, records how many visible specs come
            // before it, which is the runtime index it would take if shown. With A visible, B
            // hidden, C visible and D hidden, the result is B at 1 and D at 2. Consecutive hidden
            // specs share an index, and hidden Required specs, which Read can produce, are left
            // out.
            foreach (var spec in _specs)
            {
                if (IsVisible(spec.Key))
                {
                    visibleCount++;
                }
                else if (spec.Visibility != ParamVisibility.Required)
                {
                    // Hidden optional param - insertion point is current visible count
                    insertionPoints[spec.Key] = visibleCount;
                }
            }

            return insertionPoints;
        }

        /// <summary>
        /// Rebuilds the insertion map on every call.
        /// </summary>
        public bool CanInsertAt(int runtimeIndex)
        {
            var validInsertPoints = GetInsertionPoints();
            return validInsertPoints.ContainsValue(runtimeIndex);
        }

        public IParamSpec GetInsertableSpecAt(int runtimeIndex)
        {
            var validInsertPoints = GetInsertionPoints();
            // When several hidden specs share the index, the first entry met while enumerating the
            // dictionary wins. A search with no match yields a default pair whose Key is null.
            var optionalKey = validInsertPoints.FirstOrDefault(kv => kv.Value == runtimeIndex).Key;

            // If no insert point found at this index, return null
            if (optionalKey == null) return null;
            return GetSpec(optionalKey);
        }

        /// <summary>
        /// The shown spec lands exactly at runtimeIndex, since runtimeIndex visible specs come
        /// before it. Returns null and changes nothing when no hidden optional spec fits that
        /// index.
        /// </summary>
        public IParamSpec InsertAt(int runtimeIndex)
        {
            var spec = GetInsertableSpecAt(runtimeIndex);

            if (spec != null)
                SetVisible(spec.Key, true);

            return spec;
        }

        /// <summary>
        /// Any visible spec that is not Required can be removed, whether it started visible or was
        /// inserted later.
        /// </summary>
        public bool CanRemoveAt(int runtimeIndex)
        {
            var spec = GetSpecAtRuntimeIndex(runtimeIndex);

            return spec is not null &&
                   spec.Visibility != ParamVisibility.Required;
        }

        /// <summary>
        /// Checks the same conditions as CanRemoveAt, then hides the spec; every later visible spec
        /// shifts down one runtime index. Returns the hidden spec, or null if nothing was removed.
        /// </summary>
        public IParamSpec RemoveAt(int runtimeIndex)
        {
            var spec = GetSpecAtRuntimeIndex(runtimeIndex);

            if (spec is null || spec.Visibility == ParamVisibility.Required) return null;

            SetVisible(spec.Key, false);
            return spec;
        }
        #endregion
        #region Serialization

        /// <summary>
        /// Stores every registered key, shown or not, with a bool under "VisibilityData". The spec
        /// definitions themselves are not saved.
        /// </summary>
        public void Write(GH_IWriter writer)
        {
            // Save which params are currently visible
            var visibilityDict = _specs.ToDictionary(s => s.Key, s => IsVisible(s.Key));
            Serialization.DictionarySerializer.SetDictionary(writer, "VisibilityData", visibilityDict);
        }

        /// <summary>
        /// Replaces the visible set wholesale from the saved map. Keys saved as true become visible
        /// whether or not a spec is registered under them, and every other registered key ends up
        /// hidden regardless of its Visibility. A null reader or missing data throws before the
        /// current state is touched.
        /// </summary>
        public void Read(GH_IReader reader)
        {
            if (reader is null)
                throw new InvalidOperationException("Failed to read keyed visibility data.");

            // Restore visibility state
            if (!Serialization.DictionarySerializer.TryGetDictionary<bool>(
                    reader,
                    "VisibilityData",
                    out var visiibilityDict))
            {
                throw new InvalidOperationException("Failed to read keyed visibility data.");
            }

            // Cleared only after the read has succeeded, so a failed read keeps the previous
            // visibility.
            _visibleKeys.Clear();
            foreach (var key in visiibilityDict.Keys.Where(k => visiibilityDict[k]))
                _visibleKeys.Add(key);
        }

        #endregion
    }
}
