// Polymorphic JSON for an interface or base class: the object is written as its runtime type with a
// leading "$type" discriminator (see TypeDiscriminators); reading resolves the discriminator (or any
// alias) back to the concrete type. A value that is not a JSON object is written as {"$type":..,"$value":..}.
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace STUDIO.Core.Serialization.Discriminated
{
    public class DiscriminatedConverter<TBase> : JsonConverter<TBase>
    {
        public const string TypeProperty = "$type";
        public const string ValueProperty = "$value";

        public override bool CanConvert(Type typeToConvert) => typeof(TBase).IsAssignableFrom(typeToConvert);

        public override void Write(Utf8JsonWriter writer, TBase value, JsonSerializerOptions options)
        {
            if (value == null) { writer.WriteNullValue(); return; }
            var type = value.GetType();
            var element = JsonSerializer.SerializeToElement(value, type, InnerOptions.For(options, type));
            writer.WriteStartObject();
            writer.WriteString(TypeProperty, TypeDiscriminators.GetDiscriminator(type));
            if (element.ValueKind == JsonValueKind.Object)
            {
                foreach (var p in element.EnumerateObject())
                    if (p.Name != TypeProperty) p.WriteTo(writer);
            }
            else
            {
                writer.WritePropertyName(ValueProperty);
                element.WriteTo(writer);
            }
            writer.WriteEndObject();
        }

        public override TBase Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Null) return default;
            using var doc = JsonDocument.ParseValue(ref reader);
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object) throw new JsonException($"Expected an object for {typeof(TBase).Name}.");

            Type type;
            if (root.TryGetProperty(TypeProperty, out var disc) && disc.ValueKind == JsonValueKind.String)
            {
                string name = disc.GetString();
                type = TypeDiscriminators.Resolve(name, typeToConvert)
                    ?? throw new JsonException($"Unknown type discriminator '{name}' for {typeToConvert.Name}.");
            }
            else if (!typeToConvert.IsAbstract && !typeToConvert.IsInterface) type = typeToConvert;
            else throw new JsonException($"Missing \"{TypeProperty}\" discriminator for {typeToConvert.Name}.");

            var inner = InnerOptions.For(options, type);
            if (root.TryGetProperty(ValueProperty, out var wrapped)) return (TBase)wrapped.Deserialize(type, inner);

            // Re-write the object without the discriminator, then read it as the concrete type.
            var buffer = new System.IO.MemoryStream();
            using (var w = new Utf8JsonWriter(buffer))
            {
                w.WriteStartObject();
                foreach (var p in root.EnumerateObject())
                    if (p.Name != TypeProperty) p.WriteTo(w);
                w.WriteEndObject();
            }
            return (TBase)JsonSerializer.Deserialize(buffer.ToArray(), type, inner);
        }
    }

    /// <summary>
    /// Options for (de)serializing a concrete type inside a polymorphic converter. When the concrete type itself
    /// carries a polymorphic [JsonConverter] attribute (e.g. a concrete base class), the options get the built-in
    /// converter of that type, which takes precedence over the attribute, so the converter does not call itself.
    /// Any other converter attribute on the concrete type is honoured.
    /// </summary>
    internal static class InnerOptions
    {
        private static bool IsPolymorphicConverter(Type converterType)
        {
            if (converterType == typeof(DiscriminatedConverterFactory)) return true;
            for (var t = converterType; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(DiscriminatedConverter<>)) return true;
            return false;
        }

        private static readonly ConditionalWeakTable<JsonSerializerOptions, ConcurrentDictionary<Type, JsonSerializerOptions>> _cache =
            new ConditionalWeakTable<JsonSerializerOptions, ConcurrentDictionary<Type, JsonSerializerOptions>>();

        public static JsonSerializerOptions For(JsonSerializerOptions options, Type type)
        {
            var attribute = (JsonConverterAttribute)Attribute.GetCustomAttribute(type, typeof(JsonConverterAttribute), false);
            if (attribute?.ConverterType == null || !IsPolymorphicConverter(attribute.ConverterType)) return options;
            var perType = _cache.GetValue(options, _ => new ConcurrentDictionary<Type, JsonSerializerOptions>());
            return perType.GetOrAdd(type, t =>
            {
                var copy = new JsonSerializerOptions(options);
                copy.Converters.Insert(0, JsonTypeInfo.CreateJsonTypeInfo(t, options).Converter);
                return copy;
            });
        }
    }
}
