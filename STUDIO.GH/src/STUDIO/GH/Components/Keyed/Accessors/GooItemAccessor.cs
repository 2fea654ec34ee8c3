/*
 * Reads one wrapped input by key once, at construction, and keeps both the goo wrapper and its
 * inner value, so callers can use either; the inherited Get, Or and TryGet read the unwrapped
 * value.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components.Keyed.Utilities;

namespace STUDIO.GH.Components.Keyed.Accessors
{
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
            // Without a resolved input index nothing is read and _goo stays null.
            if (_index == null)
                return;

            _goo = new TGoo();

            // A failed read or a null wrapper stops here with HasValue false.
            if (!_access.GetData(_index.Value, ref _goo) || _goo == null)
                return;

            // A wrapper holding null stays in _goo but still counts as no data.
            if (_goo.Value != null)
            {
                _value = _goo.Value;
                _hasValue = true;
            }
        }

        public TGoo? GetGoo(bool throws = false)
        {
            if (!_hasValue || _goo == null)
            {
                Error($"Input '{_key}' has no data");

                if (throws)
                    throw new InputValidationException(_key);
            }

            return _goo;
        }
    }
}
