/*
 * Reads one plain, unwrapped input value by key at construction; the value counts as present only
 * if the read succeeds and yields a non-null value.
 */
using System.Diagnostics.CodeAnalysis;

namespace STUDIO.GH.Components.Keyed.Accessors
{
    public sealed class ItemAccessor<TValue> : ItemAccessorBase<TValue, ItemAccessor<TValue>>
    {
        internal ItemAccessor(string key, ParamAccess access) : base(key, access)
        {
            Retrieve();
        }

        private void Retrieve()
        {
            if (_index == null)
                return;

            TValue? value = default;
            if (_access.GetData(_index.Value, ref value) && value != null)
            {
                _value = value;
                _hasValue = true;
            }
        }
    }
}
