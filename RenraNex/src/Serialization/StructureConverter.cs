/*
 * Converts a Structure to and from a JSON object that embeds its members, connections and
 * assemblies in full but refers to member and connection types only by Guid. Read parses the
 * object into a JsonDocument, deserializes each nested item through JsonSerializer with the same
 * options and gathers the items into Tables. Only then does it create the Structure and point each
 * member's and connection's Context, and each assembly's Parent, back at it. Write emits matching
 * arrays, so only Attributes may be missing on read.
 */
using RenraNex.Assemblies;
using RenraNex.Connections;
using STUDIO.Core.DataStructures;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Serialization;
using RenraNex.Members;
using RenraNex.Regions;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.Serialization
{
    public class StructureConverter : JsonConverter<Structure>
    {
        public override Structure? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Null) return null;

            Structure structure = null;
            using (JsonDocument jdoc = JsonDocument.ParseValue(ref reader))
            {
                Guid id = jdoc.RootElement.GetProperty("Id").GetGuid();
                string name = jdoc.RootElement.GetProperty("Name").GetString();
                // The Color string goes to FromHtml with no fallback and must be in the form
                // ColorJsonConverter writes.
                Color color = ColorTranslator.FromHtml(jdoc.RootElement.GetProperty("Color").GetString());

                AttributeCollection attributeCollection = new AttributeCollection();
                if (jdoc.RootElement.TryGetProperty("Attributes", out var attributesElement))
                    attributeCollection = JsonSerializer.Deserialize<AttributeCollection>(attributesElement, options) ?? new AttributeCollection();

                var memberTypes = jdoc.RootElement.GetProperty("MemberTypes");
                // Type references are stored as bare Guid strings, and each entry must be one or
                // GetGuid throws.
                var memberTypeEnum = memberTypes.EnumerateArray();
                var memberTypeIds = new List<Guid>();
                while (memberTypeEnum.MoveNext())
                    memberTypeIds.Add(memberTypeEnum.Current.GetGuid());

                var connectionTypes = jdoc.RootElement.GetProperty("ConnectionTypes");
                var connectionTypeEnum = connectionTypes.EnumerateArray();
                var connectionTypeIds = new List<Guid>();
                while (connectionTypeEnum.MoveNext())
                    connectionTypeIds.Add(connectionTypeEnum.Current.GetGuid());

                var members = jdoc.RootElement.GetProperty("Members");
                var memberEnum = members.EnumerateArray();
                var memberList = new List<Member>();
                while (memberEnum.MoveNext())
                {
                    var member = memberEnum.Current;
                    // Each member is parsed again from its raw text with options, so it uses
                    // whichever converter options or the Member type supply; ToJson(Structure)
                    // registers MemberConverter.
                    var deserializedMember = JsonSerializer.Deserialize<Member>(member.GetRawText(), options);
                    memberList.Add(deserializedMember);
                }

                var connections = jdoc.RootElement.GetProperty("Connections");
                var connectionEnum = connections.EnumerateArray();
                var connectionList = new List<Connection>();
                while (connectionEnum.MoveNext())
                {
                    var connection = connectionEnum.Current;
                    var deserializedConneciton = JsonSerializer.Deserialize<Connection>(connection.GetRawText(), options);
                    connectionList.Add(deserializedConneciton);
                }

                var assemblies = jdoc.RootElement.GetProperty("Assemblies");
                var assemblyEnum = assemblies.EnumerateArray();
                var assemblyList = new List<IAssembly>();
                while (assemblyEnum.MoveNext())
                {
                    var assembly = assemblyEnum.Current;
                    // Assemblies are read as the IAssembly interface, so their concrete type
                    // depends on the converter supplied for that interface.
                    var deserializedAssembly = JsonSerializer.Deserialize<IAssembly>(assembly.GetRawText(), options);

                    assemblyList.Add(deserializedAssembly);
                }

                // Items go into the Tables in file order. The lists are kept because the
                // back-references below are set from them.
                var memberTable = new Table<Member>();
                foreach (Member m in memberList)
                    memberTable.Add(m);

                var connectionTable = new Table<Connection>();
                foreach (Connection c in connectionList)
                    connectionTable.Add(c);

                var assemblyTable = new Table<IAssembly>();
                foreach (IAssembly a in assemblyList)
                    assemblyTable.Add(a);

                structure = new Structure()
                {
                    Id = id,
                    Name = name,
                    Color = color,
                    Attributes = attributeCollection,
                    Members = memberTable,
                    Connections = connectionTable,
                    Assemblies = assemblyTable,
                    ConnectionTypeIds = connectionTypeIds,
                    MemberTypeIds = memberTypeIds
                };

                // Context and Parent can only be set once the Structure exists, so this runs after
                // construction; without it the nested objects would not refer to this structure.
                foreach (Member m in memberList)
                    m.Context = structure;

                foreach (Connection c in connectionList)
                    c.Context = structure;

                foreach (IAssembly a in assemblyList)
                    a.Parent = structure;
            }

            return structure;
        }

        public override void Write(Utf8JsonWriter writer, Structure value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WriteString("Id", value.Id);
            writer.WriteString("Name", value.Name);
            writer.WritePropertyName("Color");
            new ColorJsonConverter().Write(writer, value.Color, options);

            writer.WritePropertyName("Attributes");
            JsonSerializer.Serialize(writer, value.Attributes, options);

            // Only the type Guids are written, matching the Guid-only arrays that Read expects
            // under MemberTypes and ConnectionTypes.
            writer.WriteStartArray("MemberTypes");
            foreach (var c in value.MemberTypeIds)
                writer.WriteStringValue(c.ToString());
            writer.WriteEndArray();

            writer.WriteStartArray("ConnectionTypes");
            foreach (var c in value.ConnectionTypeIds)
                writer.WriteStringValue(c.ToString());
            writer.WriteEndArray();

            // Nested items are serialized through options, so they use the same converters Read
            // relies on to parse them back.
            writer.WriteStartArray("Members");
            foreach (var m in value.Members)
                JsonSerializer.Serialize(writer, m, options);
            writer.WriteEndArray();

            writer.WriteStartArray("Connections");
            foreach (var connection in value.Connections)
            {
                JsonSerializer.Serialize(writer, connection, options);
            }
            writer.WriteEndArray();

            writer.WriteStartArray("Assemblies");
            foreach (var a in value.Assemblies)
            {
                JsonSerializer.Serialize(writer, a, options);
            }
            writer.WriteEndArray();

            writer.WriteEndObject();
        }
    }
}
