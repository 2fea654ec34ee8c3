// Groups leaves by the value a property (or property path) reads from the leaf node or its item.
using System.Text.Json.Serialization;
using STUDIO.Core.DataStructures.PropertyPaths.Abstractions;
using STUDIO.Core.DataStructures.Trees.Abstractions;
using STUDIO.Core.Utility.Interfaces;

namespace STUDIO.Core.DataStructures.Trees.Ops.Group
{
    public class GroupByProperty<T, TKey> : GroupLeaves<T, TKey>
    {
        public IProperty Property { get; set; }

        [JsonConstructor]
        public GroupByProperty(string name, string levelName, IProperty property) : base(name, levelName)
        {
            Property = property;
        }

        protected override TKey GetLeafKey(LeafNode<T> leaf)
        {
            if (Property == null) return default;
            // The leaf itself is passed when the property reads nodes, as NodeItemProperty does
            // with InputType INode<T>, which LeafNode<T> implements; otherwise the property reads
            // the leaf's item.
            object input = Property.InputType.IsInstanceOfType(leaf) ? leaf : leaf.Item;
            // A result that is not a TKey, null included, becomes default, so all such leaves fall
            // into one shared group.
            return Property.GetValue(input) is TKey key ? key : default;
        }

        /// <summary>
        /// The item is wrapped in an unlabelled leaf so item-level callers go through the same
        /// node-or-item choice as GetLeafKey.
        /// </summary>
        protected override TKey GetKey(T item) => GetLeafKey(new LeafNode<T>(null, item));

        protected override string GetLabel(TKey key) => key is INamed named ? named.Name ?? string.Empty : key?.ToString() ?? string.Empty;

        /// <summary>
        /// Identifiable keys compare by Id, so separate instances with the same Id end up in one
        /// group.
        /// </summary>
        protected override IEqualityComparer<TKey> InitializeKeyComparer() => new IdentifiableComparer<TKey>();
    }

    public static class GroupByProperty
    {
        /// <summary>A GroupByProperty op keyed by the property's output type.</summary>
        public static ITreeOp<T> Create<T>(string name, string levelName, IProperty property)
        {
            // A null property gives object keys; otherwise TKey equals the property's output type,
            // so GetValue results pass the is TKey test in GetLeafKey.
            var keyType = property?.OutputType ?? typeof(object);
            var type = typeof(GroupByProperty<,>).MakeGenericType(typeof(T), keyType);
            return (ITreeOp<T>)Activator.CreateInstance(type, name, levelName, property);
        }
    }

    /// <summary>Reads the item of a leaf node (default for group nodes).</summary>
    public class NodeItemProperty<T> : PropertyPaths.PropertyBase<INode<T>, T>
    {
        public override string Name => "Item";
        public override T Get(INode<T> obj) => obj is LeafNode<T> leaf ? leaf.Item : default;
    }
}
