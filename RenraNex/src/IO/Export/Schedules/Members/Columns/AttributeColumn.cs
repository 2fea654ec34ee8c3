/*
 * A schedule column that shows the string stored under one attribute key for each item. A group
 * row shows that value only when all items in the group agree.
 */
using STUDIO.Core.DataStructures.Trees.Tables;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.IO.Export.Schedules.Members.Columns
{
    public class AttributeColumn : TableColumn<IAttributable, string, IColumnArgs>
    {
        public string AttributeKey { get; set; }

        public AttributeColumn(string key) : base(key)
        {
            AttributeKey = key;
        }

        public override string GetAggregate(IEnumerable<IAttributable> items, TreePath path, IColumnArgs args)
        {
            IEnumerable<string> matches = items.Select(i => GetVal(i, path, args)).Distinct();

            // Distinct values decide the group cell: "A","A" gives "A", "A","B" gives empty, and
            // no items also gives empty. An item missing the key counts as an empty string.
            if (matches.Count() == 1)
            {
                return matches.First();
            }
            else
            {
                return string.Empty;
            }
        }

        public override string GetVal(IAttributable item, TreePath path, IColumnArgs args)
        {
            if (item is not null && item.Attributes.TryGetValue(AttributeKey, out string value))
            {
                return value;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
