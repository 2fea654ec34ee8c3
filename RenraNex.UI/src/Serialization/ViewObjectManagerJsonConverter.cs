/*
 * Converts a view-object manager to and from a JSON object whose property names are structure Guid
 * strings and whose values are member-Guid-to-string maps. Each inner map is handed to the
 * serializer with the caller's options.
 */
using RenraNex.UI.Utilities;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.UI.Serialization
{
    public class ViewObjectManagerJsonConverter : JsonConverter<ViewObjectManager>
    {
        public override ViewObjectManager Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            ViewObjectManager viewObjectManager = new ViewObjectManager();

            // Reading starts after the opening brace. Each nested map is consumed whole by
            // Deserialize, so the next EndObject seen is the outer one. Input that ends before it
            // falls through to the exception below.
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    return viewObjectManager;
                }

                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    Guid structureId = Guid.Parse(reader.GetString());

                    // Advances from the property name to its value, so Deserialize reads the
                    // nested object and leaves the reader on its closing brace.
                    reader.Read();
                    var structureMap = JsonSerializer.Deserialize<Dictionary<Guid, string>>(ref reader, options);

                    viewObjectManager.ViewObjects.Add(structureId, structureMap);
                }
            }

            throw new JsonException("Invalid JSON format for ViewObjectManager.");
        }

        public override void Write(Utf8JsonWriter writer, ViewObjectManager value, JsonSerializerOptions options)
        {

            writer.WriteStartObject();

            foreach (var kvp in value.ViewObjects)
            {
                writer.WritePropertyName(kvp.Key.ToString());
                JsonSerializer.Serialize(writer, kvp.Value, options);
            }

            writer.WriteEndObject();
        }
    }
}
