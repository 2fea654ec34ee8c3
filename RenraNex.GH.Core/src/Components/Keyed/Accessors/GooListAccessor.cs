using System.Diagnostics.CodeAnalysis;
using Grasshopper.Kernel.Types;

namespace RenraNex.GH.Core.Components.Keyed.Accessors;

/// <summary>
/// Accessor for list of Goo items with full validation chaining and Goo access.
/// </summary>
/// <typeparam name="TGoo">The Goo type (e.g., Member_Goo)</typeparam>
/// <typeparam name="TValue">The value type (e.g., Member)</typeparam>
public sealed class GooListAccessor<TGoo, TValue> : ListAccessorBase<TValue, GooListAccessor<TGoo, TValue>>
    where TGoo : GH_Goo<TValue>, new()
{
    private List<TGoo>? _gooList;

    internal GooListAccessor(string key, ParamAccess access) : base(key, access)
    {
        Retrieve();
    }

    private void Retrieve()
    {
        if (_index is null) return;

        _gooList = new List<TGoo>();
        if (_access.GetDataList<TGoo>(_index.Value, _gooList) && _gooList.Count > 0)
        {
            // Filter out null goos
            _gooList = _gooList.Where(g => g is not null && g.Value is not null).ToList();
            _list = _gooList.Select(g => g.Value).ToList();
            // A list made entirely of null goos counts as missing.
            _hasList = _list.Count > 0;
        }
    }

    // ═══════════════════════════════════════════════════════════════
    // GOO ACCESS
    // ═══════════════════════════════════════════════════════════════

    /// <summary>
    /// Gets the Goo list (for pass-through to Pipe).
    /// </summary>
    public List<TGoo> GetGoo(bool throws = false)
    {
        // Without throws, the method returns an empty list after recording an error.
        if (!_hasList || _gooList is null || _gooList.Count == 0)
        {
            Error($"Input '{_key}' has no data");
            if (throws) throw new Utilities.InputValidationException(_key);
        }
        return _gooList ?? new List<TGoo>();
    }

    /// <summary>
    /// Gets the Goo list or empty list.
    /// </summary>
    public List<TGoo> GooOrEmpty()
    {
        if (!_hasList) return new List<TGoo>();
        // Returns the stored list itself, not a copy.
        return _gooList!;
    }
}
