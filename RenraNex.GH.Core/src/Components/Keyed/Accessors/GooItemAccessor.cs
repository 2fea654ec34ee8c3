using System.Diagnostics.CodeAnalysis;
using Grasshopper.Kernel.Types;

namespace RenraNex.GH.Core.Components.Keyed.Accessors;

/// <summary>
/// Accessor for single Goo items with full validation chaining.
/// </summary>
/// <typeparam name="TGoo">The Goo type (e.g., Member_Goo)</typeparam>
/// <typeparam name="TValue">The value type (e.g., Member)</typeparam>
public sealed class GooItemAccessor<TGoo, TValue> : ItemAccessorBase<TValue, GooItemAccessor<TGoo, TValue>>
    where TGoo : GH_Goo<TValue>, new()
{
    private TGoo? _goo;

    internal GooItemAccessor(string key, ParamAccess access) : base(key, access)
    {
        Retrieve();
    }

    private void Retrieve()
    {
        // A key that cannot be resolved leaves the accessor empty, with no message until Get or
        // Require is called.
        if (_index is null) return;

        _goo = new TGoo();
        // A goo holding a null value counts as missing, even though GetData succeeded.
        if (_access.GetData<TGoo>(_index.Value, ref _goo) && _goo.Value is not null)
        {
            _value = _goo.Value;
            _hasValue = true;
        }
    }

    // ═══════════════════════════════════════════════════════════════
    // GOO ACCESS
    // ═══════════════════════════════════════════════════════════════

    /// <summary>
    /// Gets the Goo itself (for pass-through).
    /// </summary>
    public TGoo? GetGoo(bool throws = false)
    {
        // Unless throws is true, the error is recorded and the goo is still returned, so it may be
        // null or empty.
        if (!_hasValue || _goo is null)
        {
            Error($"Input '{_key}' has no data");
            if (throws) throw new Utilities.InputValidationException(_key);
        }
        return _goo;
    }
}
