// JSON shape of a PSub: flat lists of vertices, half-edges and faces that refer to each other by id.
using System.Text.Json;
using System.Text.Json.Serialization;
using STUDIO.Core.DataStructures.Attributes;

namespace STUDIO.Core.Geometry.Subdivision
{
    /// <summary>
    /// Converts a subdivision to and from JSON by flattening its linked components into records
    /// that refer to each other by id. Write copies each vertex, half-edge and face into a record,
    /// then serializes the whole record with the caller's options. Read deserializes the record,
    /// creates the components keyed by id, turns the ids back into references in separate passes,
    /// and hands the results to SetComponents. Read returns null when the JSON value is null.
    /// </summary>
    public class PSubJsonConverter : JsonConverter<PSub>
    {
        private class VertexDto { public Guid Id { get; set; } public double X { get; set; } public double Y { get; set; } public AttributeCollection Attributes { get; set; } }
        /// <summary>
        /// No Prev is written, because Read rebuilds it from Next: each half-edge is the Prev of
        /// the half-edge its Next names.
        /// </summary>
        private class HalfEdgeDto { public Guid Id { get; set; } public Guid Origin { get; set; } public Guid Twin { get; set; } public Guid Next { get; set; } public Guid Face { get; set; } public AttributeCollection Attributes { get; set; } }
        private class FaceDto { public Guid Id { get; set; } public bool IsVoid { get; set; } public bool IsUnbounded { get; set; } public Guid? Outer { get; set; } public List<Guid> Inner { get; set; } public AttributeCollection Attributes { get; set; } }
        private class PSubDto { public Guid Id { get; set; } public List<VertexDto> Vertices { get; set; } public List<HalfEdgeDto> HalfEdges { get; set; } public List<FaceDto> Faces { get; set; } }

        public override void Write(Utf8JsonWriter writer, PSub value, JsonSerializerOptions options)
        {
            var dto = new PSubDto
            {
                Id = value.Id,
                Vertices = value.Vertices.Select(v => new VertexDto { Id = v.Id, X = v.Location.X, Y = v.Location.Y, Attributes = v.Attributes }).ToList(),
                HalfEdges = value.HalfEdges.Select(h => new HalfEdgeDto { Id = h.Id, Origin = h.Origin.Id, Twin = h.Twin.Id, Next = h.Next.Id, Face = h.IncidentFace.Id, Attributes = h.Attributes }).ToList(),
                Faces = value.Faces.Select(f => new FaceDto { Id = f.Id, IsVoid = f.IsVoid, IsUnbounded = f.IsUnbounded, Outer = f.OuterComponent?.Id, Inner = f.InnerComponents.Select(h => h.Id).ToList(), Attributes = f.Attributes }).ToList(),
            };
            JsonSerializer.Serialize(writer, dto, options);
        }

        public override PSub Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var dto = JsonSerializer.Deserialize<PSubDto>(ref reader, options);
            if (dto == null) return null;
            // All components are created before any links are set, so a record can name one that
            // comes later in its list. A repeated id makes ToDictionary throw, and an id with no
            // record makes a later lookup throw KeyNotFoundException. Missing attributes become
            // empty collections.
            var vs = dto.Vertices.ToDictionary(d => d.Id, d => new Vertex2d(new Point2d(d.X, d.Y)) { Id = d.Id, Attributes = d.Attributes ?? new AttributeCollection() });
            var hs = dto.HalfEdges.ToDictionary(d => d.Id, d => new HalfEdge2d { Id = d.Id, Attributes = d.Attributes ?? new AttributeCollection() });
            var fs = dto.Faces.ToDictionary(d => d.Id, d => new Face2d { Id = d.Id, IsVoid = d.IsVoid, IsUnbounded = d.IsUnbounded, Attributes = d.Attributes ?? new AttributeCollection() });
            foreach (var d in dto.HalfEdges)
            {
                var h = hs[d.Id];
                h.Origin = vs[d.Origin]; h.Twin = hs[d.Twin]; h.Next = hs[d.Next]; hs[d.Next].Prev = h; h.IncidentFace = fs[d.Face];
                // The first half-edge in list order that leaves a vertex becomes its incident
                // edge; a vertex with no half-edge keeps none.
                h.Origin.IncidentEdge ??= h;
            }
            foreach (var d in dto.Faces)
            {
                // A face with no outer id, such as the unbounded face, gets a null outer
                // component, and a missing inner list gives no inner rings.
                fs[d.Id].OuterComponent = d.Outer.HasValue ? hs[d.Outer.Value] : null;
                fs[d.Id].InnerComponents = (d.Inner ?? new List<Guid>()).Select(i => hs[i]).ToList();
            }
            var psub = new PSub { Id = dto.Id };
            // Components keep their JSON order, and SetComponents makes the new subdivision the
            // owner of each face.
            psub.SetComponents(dto.Vertices.Select(d => vs[d.Id]), dto.HalfEdges.Select(d => hs[d.Id]), dto.Faces.Select(d => fs[d.Id]));
            return psub;
        }
    }
}
