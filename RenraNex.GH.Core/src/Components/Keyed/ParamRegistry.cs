/*
 * Keeps the ordered set of parameter specs for a keyed component and tracks which keys are
 * currently shown. Specs stay in registration order in a list, a dictionary maps each key to its
 * list position, and a set holds the visible keys. A runtime index is a spec's position counted
 * over visible specs only, so insert and remove operations translate between that index and spec
 * keys. The typed Add helpers register a spec and hand back a builder bound to this registry.
 * Write and Read persist only the visibility flags, so the specs must be registered before Read
 * runs.
 */
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using RenraNex.GH.Core.Components.Keyed.Specs;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.GH.Core.Components.Keyed;

public class ParamRegistry
{
    /// <summary>
    /// Registration order of this list fixes the order of parameters at runtime.
    /// </summary>
    private readonly List<IParamSpec> _specs = new();
    /// <summary>
    /// Values are positions in _specs; only Add writes new entries, and entries are never removed.
    /// </summary>
    private readonly Dictionary<string, int> _keyToSpecIndex = new();
    /// <summary>
    /// May hold keys outside _keyToSpecIndex after UpdateVisibility or Read, since neither checks
    /// registration.
    /// </summary>
    private readonly HashSet<string> _visibleKeys = new();

    public IReadOnlyList<IParamSpec> Specs => _specs;
    /// <summary>
    /// Recounted on every access by scanning all specs.
    /// </summary>
    public int VisibleCount => _specs.Count(s => IsVisible(s.Key));

    /// <summary>
    /// Only the lookup map and the visible set are rekeyed; the spec's own Key property is not
    /// changed here.
    /// </summary>
    internal void UpdateKey(string oldKey, string newKey)
    {
        if (oldKey == newKey) return;
        // Checked before anything is touched, so a clash leaves both the map and the visibility
        // state unchanged.
        if (_keyToSpecIndex.ContainsKey(newKey))
            throw new ArgumentException($"Param with key '{newKey}' already exists");

        // An unknown oldKey is ignored silently.
        if (_keyToSpecIndex.TryGetValue(oldKey, out var index))
        {
            _keyToSpecIndex.Remove(oldKey);
            _keyToSpecIndex[newKey] = index;

            // Update visible keys set if needed
            if (_visibleKeys.Remove(oldKey))
                _visibleKeys.Add(newKey);
        }
    }

    /// <summary>
    /// Unlike SetVisible, this does not look up the spec, so it neither rejects hiding a Required
    /// param nor throws for an unregistered key.
    /// </summary>
    internal void UpdateVisibility(string key, bool visible)
    {
        if (_visibleKeys.Contains(key) == visible)
            return;

        if (visible)
            _visibleKeys.Add(key);
        else
            _visibleKeys.Remove(key);
    }


    /// <summary>
    /// The index stored is _specs.Count before the append, which equals the spec's list position;
    /// for example, the third spec added gets index 2.
    /// </summary>
    public void Add(IParamSpec spec)
    {
        if (_keyToSpecIndex.ContainsKey(spec.Key))
            throw new ArgumentException($"Param with key '{spec.Key}' already registered");

        _keyToSpecIndex[spec.Key] = _specs.Count;
        _specs.Add(spec);

        // Params that are not optional-hidden are visible by default
        if (spec.Visibility != ParamVisibility.OptionalHidden)
            _visibleKeys.Add(spec.Key);
    }

    /// <summary>
    /// Registers a plain IGH_Param spec and returns a builder that can keep configuring it.
    /// </summary>
    public ParamBuilder<TParam> Add<TParam>(string name, string nickName, string description)
        where TParam : IGH_Param, new()
    {
        var spec = new ParamSpec<TParam>(name, nickName, description);
        Add(spec);
        return new ParamBuilder<TParam>(spec, this);
    }

    /// <summary>
    /// For persistent params, which also carry a stored value of type TValue held in goo type TGoo.
    /// </summary>
    public PersistentParamBuilder<TParam, TGoo, TValue> Add<TParam, TGoo, TValue>(string name,
        string nickName, string description)
        where TParam : GH_PersistentParam<TGoo>, new()
        where TGoo : class, Grasshopper.Kernel.Types.IGH_Goo, new()
    {
        var spec = new PersistentParamSpec<TParam, TGoo, TValue>(name, nickName, description);
        Add(spec);
        return new PersistentParamBuilder<TParam, TGoo, TValue>(spec, this);
    }

    /// <summary>
    /// Typed shortcuts that fix the Grasshopper param, goo and value types for common kinds.
    /// </summary>
    public PersistentParamBuilder<Param_Boolean, Grasshopper.Kernel.Types.GH_Boolean, bool>
        AddBoolean(string name, string nickName, string description)
        => Add<Param_Boolean, Grasshopper.Kernel.Types.GH_Boolean, bool>(name, nickName, description);

    public PersistentParamBuilder<Param_Integer, Grasshopper.Kernel.Types.GH_Integer, int>
        AddInteger(string name, string nickName, string description)
        => Add<Param_Integer, Grasshopper.Kernel.Types.GH_Integer, int>(name, nickName, description);

    public PersistentParamBuilder<Param_Number, Grasshopper.Kernel.Types.GH_Number, double>
        AddNumber(string name, string nickName, string description)
        => Add<Param_Number, Grasshopper.Kernel.Types.GH_Number, double>(name, nickName, description);

    public PersistentParamBuilder<Param_String, Grasshopper.Kernel.Types.GH_String, string>
        AddText(string name, string nickName, string description)
        => Add<Param_String, Grasshopper.Kernel.Types.GH_String, string>(name, nickName, description);

    public PersistentParamBuilder<Param_Point, Grasshopper.Kernel.Types.GH_Point, Rhino.Geometry.Point3d>
        AddPoint(string name, string nickName, string description)
        => Add<Param_Point, Grasshopper.Kernel.Types.GH_Point, Rhino.Geometry.Point3d>(name, nickName, description);

    public PersistentParamBuilder<Param_Vector, Grasshopper.Kernel.Types.GH_Vector, Rhino.Geometry.Vector3d>
        AddVector(string name, string nickName, string description)
        => Add<Param_Vector, Grasshopper.Kernel.Types.GH_Vector, Rhino.Geometry.Vector3d>(name, nickName, description);

    public PersistentParamBuilder<Param_Plane, Grasshopper.Kernel.Types.GH_Plane, Rhino.Geometry.Plane>
        AddPlane(string name, string nickName, string description)
        => Add<Param_Plane, Grasshopper.Kernel.Types.GH_Plane, Rhino.Geometry.Plane>(name, nickName, description);

    public PersistentParamBuilder<Param_Line, Grasshopper.Kernel.Types.GH_Line, Rhino.Geometry.Line>
        AddLine(string name, string nickName, string description)
        => Add<Param_Line, Grasshopper.Kernel.Types.GH_Line, Rhino.Geometry.Line>(name, nickName, description);

    public PersistentParamBuilder<Param_Curve, Grasshopper.Kernel.Types.GH_Curve, Rhino.Geometry.Curve>
        AddCurve(string name, string nickName, string description)
        => Add<Param_Curve, Grasshopper.Kernel.Types.GH_Curve, Rhino.Geometry.Curve>(name, nickName, description);

    public PersistentParamBuilder<Param_Surface, Grasshopper.Kernel.Types.GH_Surface, Rhino.Geometry.Brep>
        AddSurface(string name, string nickName, string description)
        => Add<Param_Surface, Grasshopper.Kernel.Types.GH_Surface, Rhino.Geometry.Brep>(name, nickName, description);

    public PersistentParamBuilder<Param_Brep, Grasshopper.Kernel.Types.GH_Brep, Rhino.Geometry.Brep>
        AddBrep(string name, string nickName, string description)
        => Add<Param_Brep, Grasshopper.Kernel.Types.GH_Brep, Rhino.Geometry.Brep>(name, nickName, description);

    public PersistentParamBuilder<Param_Mesh, Grasshopper.Kernel.Types.GH_Mesh, Rhino.Geometry.Mesh>
        AddMesh(string name, string nickName, string description)
        => Add<Param_Mesh, Grasshopper.Kernel.Types.GH_Mesh, Rhino.Geometry.Mesh>(name, nickName, description);

    public PersistentParamBuilder<Param_Transform, Grasshopper.Kernel.Types.GH_Transform, Rhino.Geometry.Transform>
        AddTransform(string name, string nickName, string description)
        => Add<Param_Transform, Grasshopper.Kernel.Types.GH_Transform, Rhino.Geometry.Transform>(name, nickName, description);

    public PersistentParamBuilder<Param_Interval, Grasshopper.Kernel.Types.GH_Interval, Rhino.Geometry.Interval> AddInterval(string name, string nickName, string description) => Add<Param_Interval, Grasshopper.Kernel.Types.GH_Interval, Rhino.Geometry.Interval>(name, nickName, description);
    public PersistentParamBuilder<Param_Box, Grasshopper.Kernel.Types.GH_Box, Rhino.Geometry.Box> AddBox(string name, string nickName, string description) => Add<Param_Box, Grasshopper.Kernel.Types.GH_Box, Rhino.Geometry.Box>(name, nickName, description);
    public PersistentParamBuilder<Param_Colour, Grasshopper.Kernel.Types.GH_Colour, System.Drawing.Color> AddColour(string name, string nickName, string description) => Add<Param_Colour, Grasshopper.Kernel.Types.GH_Colour, System.Drawing.Color>(name, nickName, description);
    public PersistentParamBuilder<Param_Guid, Grasshopper.Kernel.Types.GH_Guid, System.Guid> AddGuid(string name, string nickName, string description) => Add<Param_Guid, Grasshopper.Kernel.Types.GH_Guid, System.Guid>(name, nickName, description);
    /// <summary>
    /// File paths reuse GH_String as goo, with string values.
    /// </summary>
    public PersistentParamBuilder<Param_FilePath, Grasshopper.Kernel.Types.GH_String, string> AddFilePath(string name, string nickName, string description) => Add<Param_FilePath, Grasshopper.Kernel.Types.GH_String, string>(name, nickName, description);

    /// <summary>
    /// Generic objects use the plain, non-persistent builder.
    /// </summary>
    public ParamBuilder<Param_GenericObject> AddGeneric(string name, string nickName, string description)
     => Add<Param_GenericObject>(name, nickName, description);

    // NOTE: Param_Geometry doesn't derive from GH_PersistentParam so we need special method
    public ParamBuilder<Param_Geometry> AddGeometry(string name, string nickName, string description) => Add<Param_Geometry>(name, nickName, description);
    public bool IsVisible(string key)
        => _visibleKeys.Contains(key);

    /// <summary>
    /// Throws KeyNotFoundException for an unregistered key via GetSpec; only Required params are
    /// protected from hiding.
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

    public IParamSpec GetSpec(string key)
    {
        if (!_keyToSpecIndex.TryGetValue(key, out var index))
            throw new KeyNotFoundException($"No param registered with key '{key}'");

        return _specs[index];
    }

    /// <summary>
    /// Counts visible specs ahead of the key; with A visible, B hidden, C visible, C gets 1. Null
    /// for a hidden key, or for a key that is in the visible set but not registered.
    /// </summary>
    public int? GetRuntimeIndex(string key)
    {
        if (!IsVisible(key))
            return null;

        var runtimeIndex = 0;
        foreach (var spec in _specs)
        {
            if (spec.Key == key)
                return runtimeIndex;
            if (IsVisible(spec.Key))
                runtimeIndex++;
        }

        return null;
    }

    public IEnumerable<IParamSpec> GetVisibleSpecs()
        => _specs.Where(s => IsVisible(s.Key));

    /// <summary>
    /// Reverse of GetRuntimeIndex; a negative or too-large index returns null.
    /// </summary>
    public IParamSpec GetSpecAtRuntimeIndex(int runtimeIndex)
    {
        var currentRuntimeIndex = 0;
        foreach (var spec in _specs)
        {
            if (IsVisible(spec.Key))
            {
                if (currentRuntimeIndex == runtimeIndex)
                    return spec;
                currentRuntimeIndex++;
            }
        }

        return null;
    }

    /// <summary>
    /// Maps each hidden non-Required spec to the number of visible specs before it, which is where
    /// it would appear if shown. With A visible, B hidden, C visible, D hidden, the result is B→1
    /// and D→2. Adjacent hidden specs share a value.
    /// </summary>
    public Dictionary<string, int> GetInsertionPoints()
    {
        var result = new Dictionary<string, int>();
        var visibleCount = 0;

        foreach (var spec in _specs)
        {
            if (IsVisible(spec.Key))
            {
                visibleCount++;
            }
            else if (spec.Visibility != ParamVisibility.Required)
            {
                // This is a hidden optional param
                // It can be inserted at the current position
                result[spec.Key] = visibleCount;
            }
        }

        return result;
    }

    /// <summary>
    /// Rebuilds the insertion map on every call.
    /// </summary>
    public bool CanInsertAt(int runtimeIndex)
        => GetInsertionPoints().ContainsValue(runtimeIndex);

    /// <summary>
    /// When several hidden specs share the index, the one returned is whichever entry the
    /// dictionary enumerates first; null if none.
    /// </summary>
    public IParamSpec GetInsertableSpecAt(int runtimeIndex)
    {
        var insertable = GetInsertionPoints();
        var key = insertable.FirstOrDefault(kv => kv.Value == runtimeIndex).Key;
        return key != null ? GetSpec(key) : null;
    }

    /// <summary>
    /// Shows the insertable spec and returns it, or returns null and changes nothing.
    /// </summary>
    public IParamSpec InsertAt(int runtimeIndex)
    {
        var spec = GetInsertableSpecAt(runtimeIndex);
        if (spec != null)
            SetVisible(spec.Key, true);
        return spec;
    }

    /// <summary>
    /// False for an index beyond the visible count or for a Required spec.
    /// </summary>
    public bool CanRemoveAt(int runtimeIndex)
    {
        var spec = GetSpecAtRuntimeIndex(runtimeIndex);
        return spec != null && spec.Visibility != ParamVisibility.Required;
    }

    /// <summary>
    /// Hides the spec at the runtime index and returns it; null means nothing changed.
    /// </summary>
    public IParamSpec RemoveAt(int runtimeIndex)
    {
        var spec = GetSpecAtRuntimeIndex(runtimeIndex);
        if (spec == null || spec.Visibility == ParamVisibility.Required)
            return null;

        SetVisible(spec.Key, false);
        return spec;
    }

    /// <summary>
    /// Spec keys are unique, which Add enforces, so ToDictionary cannot hit a duplicate key.
    /// </summary>
    public void Write(GH_IWriter writer)
    {
        // Store ALL visibility data
        var allVisibility = _specs.ToDictionary(
            s => s.Key,
            s => IsVisible(s.Key)
        );
        DictionarySerializer.SetDictionary(writer, "VisibilityData", allVisibility);
    }

    /// <summary>
    /// Replaces the whole visible set with the keys saved as true; a registered key missing from
    /// the data ends up hidden, and no Required check is made.
    /// </summary>
    public void Read(GH_IReader reader)
    {
        if (reader != null && DictionarySerializer.TryGetDictionary<bool>(reader, "VisibilityData", out var visiibilityDict))
        {
            _visibleKeys.Clear();
            foreach (var visibleKey in visiibilityDict.Keys.Where(k => visiibilityDict[k]))
                _visibleKeys.Add(visibleKey);
            return;
        }

        // Reached for a null reader or absent data, after the visible set has been left as it was.
        throw new InvalidOperationException("Failed to read keyed visibility data.");
    }
}
