// A many-to-many map with forward (key -> values) and backward (value -> keys) lookup.
namespace STUDIO.Core.DataStructures.Maps
{
    public class Map<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> _forward = new Dictionary<TKey, List<TValue>>();
        private readonly Dictionary<TValue, List<TKey>> _backward = new Dictionary<TValue, List<TKey>>();

        public IEnumerable<TKey> ForwardKeys => _forward.Keys;
        public IEnumerable<TValue> BackwardKeys => _backward.Keys;

        /// <summary>Links key to value (once).</summary>
        public void Add(TKey key, TValue value)
        {
            if (!_forward.TryGetValue(key, out var values)) _forward[key] = values = new List<TValue>();
            if (values.Contains(value)) return;
            values.Add(value);
            if (!_backward.TryGetValue(value, out var keys)) _backward[value] = keys = new List<TKey>();
            keys.Add(key);
        }

        /// <summary>Links key to each value; an empty sequence still registers the key.</summary>
        public void AddForward(TKey key, IEnumerable<TValue> values)
        {
            if (!_forward.ContainsKey(key)) _forward[key] = new List<TValue>();
            foreach (var v in values) Add(key, v);
        }

        public bool ContainsFromKey(TKey key) => _forward.ContainsKey(key);

        /// <summary>Values linked to the key (empty when the key is absent).</summary>
        public virtual List<TValue> GetForward(TKey key) =>
            _forward.TryGetValue(key, out var values) ? values.ToList() : new List<TValue>();

        /// <summary>Keys linked to the value (empty when the value is absent).</summary>
        public List<TKey> GetBackward(TValue value) =>
            _backward.TryGetValue(value, out var keys) ? keys.ToList() : new List<TKey>();

        public void RemoveFromKey(TKey key)
        {
            if (!_forward.TryGetValue(key, out var values)) return;
            _forward.Remove(key);
            foreach (var v in values) Unlink(_backward, v, key);
        }

        private static void Unlink<TA, TB>(Dictionary<TA, List<TB>> dict, TA from, TB to)
        {
            if (!dict.TryGetValue(from, out var list)) return;
            list.Remove(to);
            if (list.Count == 0) dict.Remove(from);
        }
    }
}
