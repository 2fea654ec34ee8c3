/*
 * Converts Asset<T> and AssetTable<T> to and from JSON with System.Text.Json. An asset becomes an
 * object tagged with its "AssetSource" name plus either an inline "Value", a reference "Id" or a
 * null "Value", and Read rebuilds the matching Asset<T> from that tag. A table becomes an object
 * with "Items" and "DefaultIds", though a bare array of items is also read. Nested values go
 * through JsonSerializer with the same options, so converters registered for T and Guid apply
 * inside.
 */
using RenraNex.Projects;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.Serialization {
    /// <summary>
    /// T must be both an IRenraNexObject and ILengthUnitAware; only Local assets carry a T in the
    /// JSON.
    /// </summary>
    internal class AssetConverter<T> : JsonConverter<Asset<T>> where T : IRenraNexObject, ILengthUnitAware {
        /// <summary>
        /// Expects an "AssetSource" enum name. Project assets read "Id" and Local assets read
        /// "Value". An unknown name makes Enum.Parse throw, and a defined value with no case
        /// returns null.
        /// </summary>
        public override Asset<T> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
            Asset<T> asset = null;
            // ParseValue consumes the whole asset object and leaves the reader on its last token,
            // which a converter's Read must do. The using block disposes the document, so every
            // needed value is copied out inside it.
            using (JsonDocument document = JsonDocument.ParseValue(ref reader)) {
                string assetSourceString = document.RootElement.GetProperty("AssetSource").GetString();

                // Enum.Parse is called without ignoreCase, so the name must match exactly, as
                // Write's ToString produces it.
                AssetSource assetSource = (AssetSource)Enum.Parse(typeof(AssetSource), assetSourceString);
                switch (assetSource) {
                    case AssetSource.Project:
                        Guid id = document.RootElement.GetProperty("Id").GetGuid();
                        asset = new Asset<T>(id, assetSource);
                        break;
                    case AssetSource.Local:
                        string json = document.RootElement.GetProperty("Value").GetRawText();
                        // The raw "Value" text is parsed again as T with the caller's options. For
                        // example, "Value": {"Id": "..."} yields a T built by whatever converter
                        // those options choose.
                        T value = JsonSerializer.Deserialize<T>(json, options);
                        asset = new Asset<T>(value, assetSource);
                        break;
                    case AssetSource.Null:
                        asset = new Asset<T>();
                        break;
                }
            }

            return asset;
        }
        public override void Write(Utf8JsonWriter writer, Asset<T> value, JsonSerializerOptions options) {
            writer.WriteStartObject();

            // The enum name written here is the string that Read parses back.
            writer.WriteString("AssetSource", value.AssetSource.ToString());
            if (value.AssetSource == AssetSource.Local) {
                writer.WritePropertyName("Value");
                JsonSerializer.Serialize(writer, value.Value, options);
            } else if (value.AssetSource == AssetSource.Project) {
                writer.WritePropertyName("Id");
                // The Guid is serialized through the options, and Read reads it back with GetGuid.
                JsonSerializer.Serialize(writer, value.Id, options);
            } else {
                // Null assets are written with a null "Value", which Read ignores.
                writer.WriteNull("Value");
            }

            writer.WriteEndObject();
        }
    }
    
    /// <summary>
    /// Reads either an object with "Items" and "DefaultIds" or a bare array of items. The loop
    /// stops at the first EndObject, which the nested deserialization consumes for inner objects.
    /// If "DefaultIds" is missing, the table's existing default is kept.
    /// </summary>
    public class AssetTableConverter<T> : JsonConverter<AssetTable<T>> where T : Identifiable {
        public override AssetTable<T> Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options) {
            AssetTable<T> assetTable = new AssetTable<T>();

            // A top-level array holds items only, so DefaultIds keeps the new table's default.
            // Deserialize consumes up to the matching EndArray.
            if (reader.TokenType == JsonTokenType.StartArray) {
                assetTable.AddRange(JsonSerializer.Deserialize<System.Collections.Generic.List<T>>(ref reader, options));
                return assetTable;
            }

            while (reader.Read()) {
                if (reader.TokenType == JsonTokenType.PropertyName) {
                    string propertyName = reader.GetString();
                    // Moves onto the property's value so the following Deserialize call starts at
                    // it.
                    reader.Read();

                    if (propertyName == "Items") {
                        System.Collections.Generic.List<T> items =
                            JsonSerializer.Deserialize<System.Collections.Generic.List<T>>(ref reader, options);
                        assetTable.AddRange(items);
                    } else if (propertyName == "DefaultIds") {
                        assetTable.DefaultIds = JsonSerializer.Deserialize<System.Collections.Generic.List<Guid>>(ref reader, options);
                    }
                } else if (reader.TokenType == JsonTokenType.StartArray) {
                    System.Collections.Generic.List<T> items =
                        JsonSerializer.Deserialize<System.Collections.Generic.List<T>>(ref reader, options);
                    assetTable.AddRange(items);
                }

                // After a list is read the reader rests on its EndArray, so the loop goes on. For
                // {"Items":[…],"DefaultIds":[…]}, the next Read after DefaultIds reaches the
                // closing brace and stops there.
                if (reader.TokenType == JsonTokenType.EndObject) break;
            }

            return assetTable;
        }

        public override void Write(
            Utf8JsonWriter writer,
            AssetTable<T> value,
            JsonSerializerOptions options) {
            writer.WriteStartObject();

            writer.WritePropertyName("Items");
            // Items are written as a plain array from a list copy of the table.
            JsonSerializer.Serialize(writer, value.ToList(), options);

            writer.WritePropertyName("DefaultIds");
            // DefaultIds is serialized as a list of Guids, which Read deserializes into the same
            // property.
            JsonSerializer
                .Serialize(writer, value.DefaultIds, options);

            writer.WriteEndObject();
        }
    }
}
