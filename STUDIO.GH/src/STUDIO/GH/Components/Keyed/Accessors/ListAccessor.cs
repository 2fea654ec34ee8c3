/*
 * Reads a plain list input by key at construction and keeps its non-null items for the inherited
 * list operations.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Grasshopper.Kernel;

namespace STUDIO.GH.Components.Keyed.Accessors
{
    public sealed class ListAccessor<TValue> : ListAccessorBase<TValue, ListAccessor<TValue>>
    {
        internal ListAccessor(string key, ParamAccess access) : base(key, access)
        {
            Retrieve();
        }

        private void Retrieve()
        {
            if (_index == null)
                return;

            var values = new List<TValue>();
            if (!_access.GetDataList(_index.Value, values) || values.Count == 0)
                return;

            // Null items are removed, so a list holding only nulls ends with HasValue false and
            // Count 0.
            _list = values.Where(v => v != null).ToList();
            _hasList = _list.Count > 0;
        }
    }
}
