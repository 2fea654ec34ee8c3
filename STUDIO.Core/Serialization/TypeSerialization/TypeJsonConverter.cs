// Writes a System.Type as its name (see TypeNames) and resolves it again on read.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace STUDIO.Core.Serialization.TypeSerialization
{
    public class TypeJsonConverter : JsonConverter<Type>
    {
        public override Type Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // A JSON null reads back as a null Type; any other token must be a string.
            if (reader.TokenType == JsonTokenType.Null) return null;
            string name = reader.GetString();
            // A name that matches no loaded type fails the read with a JsonException instead of
            // giving null.
            return TypeNames.Resolve(name) ?? throw new JsonException($"Unknown type '{name}'.");
        }

        public override void Write(Utf8JsonWriter writer, Type value, JsonSerializerOptions options)
        {
            if (value == null) writer.WriteNullValue();
            else writer.WriteStringValue(TypeNames.GetName(value));
        }
    }
}
