/*
 * Converts a Connection to and from a JSON object. Read loads the whole object into a JsonDocument
 * and fetches each property by name, so the order Write emits them in does not matter. Nested
 * values (attributes, member ids and per-member data) go back through JsonSerializer with the same
 * options, so any converters registered there apply to them. Attributes and InvertPriority may be
 * absent on read; every other property Write emits is required, and GetProperty throws
 * KeyNotFoundException when one is missing.
 */
using RenraNex.Connections;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Serialization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.Serialization
{
    public class ConnectionConverter : JsonConverter<Connection>
    {
        public override Connection Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // For a JSON null the reader already sits on the whole value, so there is nothing more
            // to consume.
            if (reader.TokenType == JsonTokenType.Null) return null;

            // ParseValue consumes the full object and leaves the reader on its closing brace,
            // where the serializer expects a converter to stop. The using block releases the
            // document's pooled memory.
            using (JsonDocument jdoc = JsonDocument.ParseValue(ref reader))
            {
                JsonElement root = jdoc.RootElement;

                Guid id = root.GetProperty("Id").GetGuid();
                string name = root.GetProperty("Name").GetString();
                // A null Color falls back to an empty string so FromHtml never receives null. Any
                // other value must be in the form ColorJsonConverter writes in Write.
                Color color = ColorTranslator.FromHtml(root.GetProperty("Color").GetString() ?? "");

                AttributeCollection attributeCollection = new AttributeCollection();
                // A missing Attributes property, or one set to null, gives an empty collection
                // rather than null.
                if (root.TryGetProperty("Attributes", out var attributesElement))
                    attributeCollection = JsonSerializer.Deserialize<AttributeCollection>(attributesElement, options) ?? new AttributeCollection();

                Guid structureId = root.GetProperty("StructureId").GetGuid();
                Guid connectionTypeId = root.GetProperty("ConnectionTypeId").GetGuid();
                double angularTolerance = root.GetProperty("AngularTolerance").GetDouble();
                double distanceTolerance = jdoc.RootElement.GetProperty("DistanceTolerance").GetDouble();

                // Only a JSON null value falls back to an empty list or dictionary; a missing
                // Members or MemberData property throws.
                List<Guid> members = JsonSerializer.Deserialize<List<Guid>>(root.GetProperty("Members"), options) ?? new List<Guid>();
                Dictionary<Guid, ConnectionMemberData> memberData = JsonSerializer.Deserialize<Dictionary<Guid, ConnectionMemberData>>(root.GetProperty("MemberData"), options) ?? new Dictionary<Guid, ConnectionMemberData>();

                // Objects written without InvertPriority read as false.
                bool invertPriority = root.TryGetProperty("InvertPriority", out var invertPriorityElement)
                                        ? invertPriorityElement.GetBoolean()
                                        : false;

                return new Connection()
                {
                    Id = id,
                    Name = name,
                    Color = color,
                    Attributes = attributeCollection,

                    StructureId = structureId,
                    ConnectionTypeId = connectionTypeId,

                    AngularTolerance = angularTolerance,
                    DistanceTolerance = distanceTolerance,

                    MemberIds = members,
                    MemberData = memberData,

                    InvertPriority = invertPriority
                };
            }
        }

        public override void Write(Utf8JsonWriter writer, Connection value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WriteString("Id", value.Id);
            writer.WriteString("Name", value.Name);
            writer.WritePropertyName("Color");
            new ColorJsonConverter().Write(writer, value.Color, options);

            writer.WritePropertyName("Attributes");
            JsonSerializer.Serialize(writer, value.Attributes, options);

            writer.WriteString("StructureId", value.StructureId);
            // Guid.ToString() gives the same hyphenated form that WriteString produces for the
            // Guid values above, so both ids parse back with GetGuid.
            writer.WriteString("ConnectionTypeId", value.ConnectionTypeId.ToString());

            writer.WriteNumber("AngularTolerance", value.AngularTolerance);
            writer.WriteNumber("DistanceTolerance", value.DistanceTolerance);

            writer.WriteBoolean("InvertPriority", value.InvertPriority);

            writer.WritePropertyName("Members");
            JsonSerializer.Serialize(writer, value.MemberIds, options);

            writer.WritePropertyName("MemberData");
            JsonSerializer.Serialize(writer, value.MemberData, options);

            writer.WriteEndObject();
        }
    }
}
