// Doubly connected edge list: component interfaces, the keyed component collection and the generic Dcel base.
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;

namespace STUDIO.Core.Geometry.DoublyConnectedEdgeList
{
    public interface IDcelComponent
    {
        Guid Id { get; }
        AttributeCollection Attributes { get; }
    }

    public interface IVertex<TP, TL> : IDcelComponent
    {
        TP Location { get; }
    }

    // Convention: the incident face lies on the left of a half-edge, so bounded outer rings run
    // counter-clockwise and inner rings (holes, outline of the unbounded face) clockwise.
    public interface IHalfEdge<TP, TL> : IDcelComponent
    {
        IVertex<TP, TL> Origin { get; }
        IVertex<TP, TL> Destination { get; }
        IHalfEdge<TP, TL> Twin { get; }
        IHalfEdge<TP, TL> Next { get; }
        IHalfEdge<TP, TL> Prev { get; }
        IFace<TP, TL> IncidentFace { get; }
        Vector2d ToVector();
        Line2d ToLine2d();
    }

    /// <summary>Components keyed by id, enumerated in insertion order.</summary>
    public class ComponentCollection<T> : IEnumerable<T> where T : IDcelComponent
    {
        private readonly List<T> _items = new List<T>();
        private readonly Dictionary<Guid, T> _byId = new Dictionary<Guid, T>();

        public ComponentCollection() { }
        public ComponentCollection(IEnumerable<T> items) { foreach (var i in items) Add(i); }

        public T this[Guid id] => _byId[id];
        public int Count => _items.Count;
        public bool Contains(Guid id) => _byId.ContainsKey(id);
        public bool TryGet(Guid id, out T item) => _byId.TryGetValue(id, out item);

        internal void Add(T item)
        {
            _items.Add(item);
            _byId[item.Id] = item;
        }

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace STUDIO.Core.Geometry
{
    public interface IFace<TP, TL> : IDcelComponent
    {
        bool IsVoid { get; }
        IHalfEdge<TP, TL> OuterComponent { get; }
        HalfEdgeList<TP, TL> OuterRing { get; }
        PSub ToPSub();
    }

    /// <summary>
    /// Generic view of a planar subdivision. PSub is its one implementation; the generic members
    /// expose PSub's components through the interfaces.
    /// </summary>
    public abstract class Dcel<TP, TL>
    {
        public ComponentCollection<IVertex<TP, TL>> Vertices => new ComponentCollection<IVertex<TP, TL>>(GetVertices());
        public ComponentCollection<IHalfEdge<TP, TL>> HalfEdges => new ComponentCollection<IHalfEdge<TP, TL>>(GetHalfEdges());
        public ComponentCollection<IFace<TP, TL>> Faces => new ComponentCollection<IFace<TP, TL>>(GetFaces());

        protected abstract IEnumerable<IVertex<TP, TL>> GetVertices();
        protected abstract IEnumerable<IHalfEdge<TP, TL>> GetHalfEdges();
        protected abstract IEnumerable<IFace<TP, TL>> GetFaces();
        protected abstract Dcel<TP, TL> DuplicateDcel();

        public Dcel<TP, TL> Duplicate() => DuplicateDcel();

    }
}
