using System.Diagnostics.CodeAnalysis;

namespace RenraNex.GH.Core.Components.Keyed.Accessors;

/// <summary>
/// Accessor for single plain value inputs (no Goo wrapping).
/// Use <see cref="GooItemAccessor{TGoo, TValue}"/> for parameters that use Goo types
/// and need Goo recreation for Pipe compatibility.
/// </summary>
public sealed class ItemAccessor<TValue> : ItemAccessorBase<TValue, ItemAccessor<TValue>>
{
    internal ItemAccessor(string key, ParamAccess access) : base(key, access)
    {
        Retrieve();
    }

    private void Retrieve()
    {
        // Plain values are read straight into TValue, with no goo unwrapping.
        if (_index is null) return;
        TValue? value = default;
        // A null value that is read without failure still counts as missing.
        if (_access.GetData<TValue>(_index.Value, ref value) && value is not null)
        {
            _value = value;
            _hasValue = true;
        }
    }
}
