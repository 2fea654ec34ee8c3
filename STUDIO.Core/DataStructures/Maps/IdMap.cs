// Old id -> new ids after a geometry operation. Ids with no entry are unchanged (they map to themselves).
namespace STUDIO.Core.DataStructures.Maps
{
    public class IdMap : Map<Guid, Guid>
    {
        /// <summary>True when no id was changed (no entries, or every entry maps an id to itself only).</summary>
        public bool IsEmpty => ForwardKeys.All(k => { var f = base.GetForward(k); return f.Count == 1 && f[0] == k; });

        /// <summary>New ids of the id; an id the map does not know maps to itself.</summary>
        public override List<Guid> GetForward(Guid key) =>
            ContainsFromKey(key) ? base.GetForward(key) : new List<Guid> { key };

        /// <summary>Composes two successive maps: a's ids are mapped through a, then through b.</summary>
        public static IdMap Merge(IdMap a, IdMap b)
        {
            if (a == null) return b;
            if (b == null) return a;
            var result = new IdMap();
            var reached = new HashSet<Guid>();
            foreach (var key in a.ForwardKeys)
            {
                var mid = a.GetForward(key);
                reached.UnionWith(mid);
                result.AddForward(key, mid.SelectMany(b.GetForward).Distinct());
            }
            foreach (var key in b.ForwardKeys)
                if (!reached.Contains(key) && !result.ContainsFromKey(key)) result.AddForward(key, b.GetForward(key));
            return result;
        }
    }
}
