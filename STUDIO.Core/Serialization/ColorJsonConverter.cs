// System.Drawing.Color as an HTML colour string ("#RRGGBB", or "#AARRGGBB" when not opaque) that ColorTranslator.FromHtml reads back.
using System.Drawing;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace STUDIO.Core.Serialization
{
    public class ColorJsonConverter : JsonConverter<Color>
    {
        public override Color Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Null) return Color.Empty;
            // A number token is read as a packed 32-bit ARGB value through Color.FromArgb(int), so
            // numeric JSON is accepted even though Write only ever emits strings.
            if (reader.TokenType == JsonTokenType.Number) return Color.FromArgb(reader.GetInt32());
            string s = reader.GetString();
            return string.IsNullOrWhiteSpace(s) ? Color.Empty : ColorTranslator.FromHtml(s.Trim());
        }

        public override void Write(Utf8JsonWriter writer, Color value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(ToHtml(value));
        }

        /// <summary>
        /// Color.Empty is written as an empty string, which Read turns back into Color.Empty; alpha
        /// appears only when not opaque, e.g. red at A=128 gives "#80FF0000".
        /// </summary>
        public static string ToHtml(Color c) =>
            c.IsEmpty ? string.Empty : c.A == 255 ? $"#{c.R:X2}{c.G:X2}{c.B:X2}" : $"#{c.A:X2}{c.R:X2}{c.G:X2}{c.B:X2}";
    }
}
