/*
 * Extends the structure converter so a Region keeps the shared structure fields and adds its own
 * geometry. Read deserializes Plane, OriginalExtents and Recipe from the object, runs the same
 * object through the base Read to rebuild the shared fields, and copies those onto a new Region.
 * Write lets the base converter write into a memory buffer, parses that output and re-emits it
 * with a leading Plane property. Structures that are not Regions go straight to the base
 * converter.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Regions;
using RenraNex.Structures;
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.Serialization
{
    public class RegionConverter : StructureConverter
    {
        public override Structure? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Null) return null;

            using (JsonDocument doc = JsonDocument.ParseValue(ref reader))
            {
                var planeElement = doc.RootElement.GetProperty("Plane");
                // Each geometry property is parsed again from its raw JSON text with the caller's
                // options. GetProperty throws if Plane, OriginalExtents or Recipe is missing, so
                // all three are required.
                Plane plane = JsonSerializer.Deserialize<Plane>(planeElement.GetRawText(), options);

                var originalElement = doc.RootElement.GetProperty("OriginalExtents");
                PSub originalExtents = JsonSerializer.Deserialize<PSub>(originalElement.GetRawText(), options);

                var recipeElement = doc.RootElement.GetProperty("Recipe");
                Recipe recipe = JsonSerializer.Deserialize<Recipe>(recipeElement.GetRawText(), options);

                // The base Read needs a Utf8JsonReader, so the already parsed root is written back
                // out as UTF-8 bytes and a fresh reader is built over them.
                byte[] rootBytes = JsonSerializer.SerializeToUtf8Bytes(doc.RootElement);
                Utf8JsonReader baseReader = new Utf8JsonReader(rootBytes);
                // Moves the new reader onto the opening brace, the position at which a converter's
                // Read is normally called.
                baseReader.Read();
                // The base Read sets the Context or Parent of its members, connections and
                // assemblies to baseCopy itself. Those references still point at baseCopy after
                // the collections are moved onto the Region below.
                Structure baseCopy = base.Read(ref baseReader, typeof(Structure), options);

                // construct
                return new Region(recipe, originalExtents, plane)
                {
                    Id = baseCopy.Id,
                    Name = baseCopy.Name,
                    Color = baseCopy.Color,
                    Members = baseCopy.Members,
                    Connections = baseCopy.Connections,
                    Assemblies = baseCopy.Assemblies,
                    ConnectionTypeIds = baseCopy.ConnectionTypeIds,
                    MemberTypeIds = baseCopy.MemberTypeIds
                };
            }
        }

        /// <summary>
        /// Plane is added as a property to the object that base.Write produces.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, Structure value, JsonSerializerOptions options)
        {
            if (value is Region region)
            {
                using (var buffer = new MemoryStream())
                {
                    // Disposing the inner writer flushes it, which must happen before
                    // buffer.ToArray reads the bytes; otherwise the buffer may hold only part of
                    // the output.
                    using (var inner = new Utf8JsonWriter(buffer))
                    {
                        base.Write(inner, value, options);
                    }
                    using (JsonDocument baseDoc = JsonDocument.Parse(buffer.ToArray()))
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName("Plane");
                        JsonSerializer.Serialize(writer, region.Plane, options);
                        // WriteTo copies each base property and its value unchanged, so the result
                        // is the base object with Plane placed first.
                        foreach (JsonProperty property in baseDoc.RootElement.EnumerateObject())
                        {
                            property.WriteTo(writer);
                        }
                        writer.WriteEndObject();
                    }
                }
                // Returning here keeps a Region from being written a second time by the plain base
                // call below.
                return;
            }

            base.Write(writer, value, options);
        }
    }
}
