/*
 * Converts a Member to and from a JSON object. Write and Read must agree on property names, and
 * several differ from the member names: MemberType holds MemberTypeId, Connections holds
 * ConnectionIds and Assembly holds AssemblyId. Read loads the object into a JsonDocument and
 * fetches each property by name. It hands attributes, the axis, connection ids and operations to
 * JsonSerializer with the caller's options, so the IOperation list uses whatever converter those
 * options or the IOperation type supply. Only Attributes may be missing; every other property is
 * required.
 */
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Serialization;
using RenraNex.Members;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.Serialization
{
    public class MemberConverter : JsonConverter<Member>
    {
        public override Member Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Null) return null;

            using (JsonDocument jdoc = JsonDocument.ParseValue(ref reader))
            {
                JsonElement root = jdoc.RootElement;

                Guid id = root.GetProperty("Id").GetGuid();
                // Here a null Name becomes an empty string; ConnectionConverter keeps it null.
                string name = root.GetProperty("Name").GetString() ?? "";
                Color color = ColorTranslator.FromHtml(root.GetProperty("Color").GetString() ?? "");

                AttributeCollection attributeCollection = new AttributeCollection();
                if (root.TryGetProperty("Attributes", out var attributesElement))
                    attributeCollection = JsonSerializer.Deserialize<AttributeCollection>(attributesElement, options) ?? new AttributeCollection();

                // Justifications are stored as enum member names, and this Enum.Parse overload is
                // case-sensitive. Renaming an enum member therefore makes files written earlier
                // throw on load, and a null string throws ArgumentNullException.
                XJustification xJustification = (XJustification)Enum.Parse(typeof(XJustification), root.GetProperty("XJustification").GetString());
                YJustification yJustification = (YJustification)Enum.Parse(typeof(YJustification), root.GetProperty("YJustification").GetString());

                Guid structureId = root.GetProperty("StructureId").GetGuid();
                int priority = root.GetProperty("Priority").GetInt32();
                Guid memberTypeId = root.GetProperty("MemberType").GetGuid();
                // Axis has no fallback, so an explicit null in the file leaves Axis null.
                SegmentedMemberAxis axis = JsonSerializer.Deserialize<SegmentedMemberAxis>(root.GetProperty("Axis"), options);
                // Reading into a HashSet collapses any duplicate connection ids in the file.
                HashSet<Guid> connectionIds = JsonSerializer.Deserialize<HashSet<Guid>>(root.GetProperty("Connections"), options) ?? new HashSet<Guid>();
                List<IOperation> operations = JsonSerializer.Deserialize<List<IOperation>>(root.GetProperty("Operations"), options) ?? new List<IOperation>();

                Guid assemblyId = root.GetProperty("Assembly").GetGuid();

                return new Member()
                {
                    Id = id,
                    Name = name,
                    Color = color,
                    Attributes = attributeCollection,

                    XJustification = xJustification,
                    YJustification = yJustification,

                    StructureId = structureId,
                    Priority = priority,
                    MemberTypeId = memberTypeId,
                    Axis = axis,
                    ConnectionIds = connectionIds,
                    Operations = operations,

                    AssemblyId = assemblyId
                };
            }
        }

        public override void Write(Utf8JsonWriter writer, Member value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WriteString("Id", value.Id);
            writer.WriteString("Name", value.Name);
            writer.WritePropertyName("Color");
            new ColorJsonConverter().Write(writer, value.Color, options);

            writer.WritePropertyName("Attributes");
            JsonSerializer.Serialize(writer, value.Attributes, options);

            // Names are written rather than numbers so that Read's Enum.Parse can map them back.
            writer.WriteString("XJustification", value.XJustification.ToString());
            writer.WriteString("YJustification", value.YJustification.ToString());

            writer.WriteString("StructureId", value.StructureId);
            writer.WriteNumber("Priority", value.Priority);
            writer.WriteString("MemberType", value.MemberTypeId.ToString());
            writer.WritePropertyName("Axis");
            JsonSerializer.Serialize(writer, value.Axis, options);
            writer.WritePropertyName("Connections");
            JsonSerializer.Serialize(writer, value.ConnectionIds, options);
            writer.WritePropertyName("Operations");
            JsonSerializer.Serialize(writer, value.Operations, options);

            writer.WriteString("Assembly", value.AssemblyId.ToString());

            writer.WriteEndObject();
        }
    }
}
