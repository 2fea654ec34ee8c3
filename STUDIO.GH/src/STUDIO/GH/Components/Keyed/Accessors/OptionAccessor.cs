/*
 * Looks up the option spec registered under the key, reads the connected string and turns it into
 * a T through that spec, all at construction.
 */
using STUDIO.GH.Components.Keyed.Specs;
using STUDIO.GH.Components.Keyed.Utilities;

namespace STUDIO.GH.Components.Keyed.Accessors
{
    /// <summary>
    /// Resolves an option-input string to <typeparamref name="T"/> via the registered
    /// <see cref="OptionParamSpec{T}"/>. Uses GetData&lt;string&gt; to pull the raw option key.
    /// </summary>
    public sealed class OptionAccessor<T> : ItemAccessorBase<T, OptionAccessor<T>>
    {
        internal OptionAccessor(string key, ParamAccess access) : base(key, access)
        {
            Retrieve();
        }

        private void Retrieve()
        {
            // The spec lookup runs before the index check, so a key registered with another spec
            // type reports an error even when no input index exists.
            if (!_access.TryGetInputSpec<OptionParamSpec<T>>(_key, out var spec))
            {
                Error($"Input '{_key}' is not an option input for {typeof(T).Name}.");
                return;
            }

            if (_index == null)
                return;

            string? raw = null;
            if (!_access.GetData(_index.Value, ref raw) || raw == null)
                return;

            // An unknown string records an error that lists every accepted key and leaves HasValue
            // false.
            if (spec.TryResolve(raw, out var value))
            {
                _value = value;
                _hasValue = true;
            }
            else
            {
                Error(
                    $"Input '{_key}' has invalid option '{raw}'. " +
                    $"Valid options: {string.Join(", ", spec.Keys)}.");
            }
        }
    }
}
