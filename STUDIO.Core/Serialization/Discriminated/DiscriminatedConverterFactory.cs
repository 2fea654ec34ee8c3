// Creates a DiscriminatedConverter<T> for the type it is asked about (used on generic interfaces).
using System.Text.Json;
using System.Text.Json.Serialization;

namespace STUDIO.Core.Serialization.Discriminated
{
    public class DiscriminatedConverterFactory : JsonConverterFactory
    {
        public override bool CanConvert(Type typeToConvert) => !typeToConvert.IsValueType;

        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options) =>
            (JsonConverter)Activator.CreateInstance(typeof(DiscriminatedConverter<>).MakeGenericType(typeToConvert));
    }
}
