/*
 * Reads a list input by the key's runtime index, keeps only non-null items and counts the list as
 * present only if one remains.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenraNex.GH.Core.Components.Keyed.Accessors;

/// <summary>
/// Accessor for plain list inputs (no Goo wrapping).
/// </summary>
public sealed class ListAccessor<TValue> : ListAccessorBase<TValue, ListAccessor<TValue>>
{
    internal ListAccessor(string key, ParamAccess access) : base(key, access)
    {
        Retrieve();
    }

    private void Retrieve()
    {
        if (_index is null) return;

        List<TValue> list = new();
        if (_access.GetDataList<TValue>(_index.Value, list) && list.Count > 0)
        {
            // For example, [a, null, b] keeps 2 items, and [null] leaves _hasList false.
            _list = list.Where(v => v is not null).ToList();
            _hasList = _list.Count > 0;
        }
    }
}
