/*
 * Lists stud profile faces, stored in JSON by name, so renaming a member changes its JSON text.
 */
using System.Text.Json.Serialization;

namespace RenraNex.Stud
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum StudProfileFace
    {
        Web,
        LeftFlange,
        RightFlange,
        LeftLip,
        RightLip
    }
}
