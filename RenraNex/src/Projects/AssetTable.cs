/*
 * Extends a table of identifiable items with a list of Ids marked as defaults, and a way to read
 * those defaults back. The parameterless constructor keeps that list in step when items are
 * removed or the table is cleared.
 */
using STUDIO.Core.DataStructures;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Projects
{
    public class AssetTable<T> : Table<T> where T:Identifiable
    {

        public List<Guid> DefaultIds { get; set; } = new List<Guid>();

        public AssetTable(IEnumerable<T> items) : base(items)
        {

        }

        /// <summary>
        /// Only this constructor hooks these handlers, so a table built from items does not prune
        /// DefaultIds.
        /// </summary>
        public AssetTable()
        {
            this.OnRemoveItem += AssetTable_OnRemoveItem;
            this.OnClear += AssetTable_OnClear;
        }

        private void AssetTable_OnClear(object sender)
        {
            DefaultIds.Clear();
        }

        private void AssetTable_OnRemoveItem(object sender, Guid id)
        {
            DefaultIds.Remove(id);
        }

        /// <summary>
        /// With no default Ids it returns a single entry: the first item, or default when the table
        /// is empty. Otherwise Ids no longer in the table are skipped.
        /// </summary>
        public List<T> GetDefaultItems()
        {
            if (DefaultIds == null || DefaultIds.Count == 0)
            {
                var result = new List<T>(1);
                result.Add(this.FirstOrDefault());
                return result;
            }
            var defaultTypes = new List<T>();
            foreach (var id in DefaultIds)
            {
                if (TryGet(id, out T Item))
                    defaultTypes.Add(Item);
            }

            return defaultTypes;
        }
    }
}
