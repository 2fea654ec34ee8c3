// Condition on identifiable objects.
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Utility.Interfaces;

namespace STUDIO.Core.Conditions.Identifiables
{
    /// <summary>
    /// Passes objects whose Id is one of the given ids. Applies to identifiable domain objects and
    /// to subdivision components (faces, half-edges, vertices).
    /// </summary>
    [Serializable]
    public class HasId : Condition<Identifiable>, ICondition<IDcelComponent>
    {
        public List<Guid> Ids { get; set; }

        public HasId(List<Guid> ids)
        {
            Ids = ids ?? new List<Guid>();
        }

        public override bool Check(Identifiable value) => value != null && Ids.Contains(value.Id);

        public bool Check(IDcelComponent value) => value != null && Ids.Contains(value.Id);

        bool ICondition.Check(object value) => value is Identifiable i ? Check(i) : value is IDcelComponent c && Check(c);

        public override string ToString() => "HasId(" + string.Join(", ", Ids) + ")";
    }
}
