// Ordered collection of identifiable items keyed by Id, with change events.
using System.Collections;
using STUDIO.Core.Utility.Interfaces;

namespace STUDIO.Core.DataStructures
{
    public delegate void TableItemEventHandler(object sender, Guid id);
    public delegate void TableClearEventHandler(object sender);

    public class Table<T> : ICollection<T> where T : Identifiable
    {
        private readonly List<T> _items = new List<T>();
        private readonly Dictionary<Guid, T> _byId = new Dictionary<Guid, T>();

        public event TableItemEventHandler OnAddItem;
        public event TableItemEventHandler OnRemoveItem;
        public event TableItemEventHandler OnReplaceItem;
        public event TableClearEventHandler OnClear;

        public Table() { }
        public Table(IEnumerable<T> items) { if (items != null) foreach (var i in items) AddItem(i, false); }

        public int Count => _items.Count;
        bool ICollection<T>.IsReadOnly => false;

        /// <summary>The item with this id, or default when absent.</summary>
        public T this[Guid id] => Get(id);

        /// <summary>The item with this id, or default when absent.</summary>
        public T Get(Guid id) => _byId.TryGetValue(id, out var item) ? item : default;

        public bool TryGet(Guid id, out T item) => _byId.TryGetValue(id, out item);

        public bool Contains(Guid id) => _byId.ContainsKey(id);
        public bool Contains(T item) => item != null && _byId.ContainsKey(item.Id);

        /// <summary>Adds at the end; an item whose id is already present takes the stored item's place (as Replace).</summary>
        public void Add(T item) => AddItem(item, true);

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var i in items) Add(i);
        }

        /// <summary>Puts the item in place of the stored item with the same id (same position); no-op when absent.</summary>
        public void Replace(T item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (!_byId.TryGetValue(item.Id, out var old)) return;
            _items[_items.IndexOf(old)] = item;
            _byId[item.Id] = item;
            OnReplaceItem?.Invoke(this, item.Id);
        }

        public bool Remove(Guid id)
        {
            if (!_byId.TryGetValue(id, out var old)) return false;
            _byId.Remove(id);
            _items.Remove(old);
            OnRemoveItem?.Invoke(this, id);
            return true;
        }

        public bool Remove(T item) => item != null && Remove(item.Id);

        public void Clear()
        {
            _items.Clear();
            _byId.Clear();
            OnClear?.Invoke(this);
        }

        /// <summary>Moves the item with the id to the index (clamped to the valid range).</summary>
        public void MoveToIndex(Guid id, int index)
        {
            if (!_byId.TryGetValue(id, out var item)) return;
            _items.Remove(item);
            _items.Insert(Math.Max(0, Math.Min(index, _items.Count)), item);
        }

        public void Sort(IComparer<T> comparer) => _items.Sort(comparer);

        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void AddItem(T item, bool raise)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            // Adding the very item already stored is a no-op (RenraNex ReplaceMembers replaces, then re-adds through SwitchContext).
            if (_byId.TryGetValue(item.Id, out var stored) && ReferenceEquals(stored, item)) return;
            if (_byId.ContainsKey(item.Id)) { Replace(item); return; }
            _byId.Add(item.Id, item);
            _items.Add(item);
            if (raise) OnAddItem?.Invoke(this, item.Id);
        }
    }
}
