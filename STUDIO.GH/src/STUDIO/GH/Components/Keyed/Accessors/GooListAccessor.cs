/*
 * Reads a list input of goo wrappers by key at construction and keeps two lists: the wrappers that
 * hold a non-null Value, and their unwrapped values, which the inherited list operations use.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Components.Keyed.Utilities;

namespace STUDIO.GH.Components.Keyed.Accessors
{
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
            if (_index == null)
                return;

            _gooList = new List<TGoo>();

            // A failed read or an empty result leaves _hasList false, and _gooList stays the list
            // handed to GetDataList rather than null.
            if (!_access.GetDataList(_index.Value, _gooList) || _gooList.Count == 0)
                return;

            // Nulls and empty wrappers are dropped before unwrapping, so both lists keep the same
            // length and order; for three wrappers where one holds null, Count becomes 2.
            _gooList = _gooList.Where(g => g != null && g.Value != null).ToList();
            _list = _gooList.Select(g => g.Value!).ToList();
            _hasList = _list.Count > 0;
        }

        /// <summary>
        /// Gets the goo values as a list, optionally throwing if none exist
        /// </summary>
        public List<TGoo> GetGoo(bool throws = false)
        {
            if (!_hasList || _gooList == null || _gooList.Count == 0)
            {
                Error($"Input '{_key}' has no data");

                if (throws)
                    throw new InputValidationException(_key);
            }

            return _gooList ?? new List<TGoo>();
        }

        /// <summary>
        /// Gets all values, or empty list
        /// </summary>
        public List<TGoo> GooOrEmpty()
        {
            if (!_hasList)
                return new List<TGoo>();

            return _gooList!;
        }
    }
}
