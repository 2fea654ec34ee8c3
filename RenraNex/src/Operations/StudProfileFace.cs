/*
 * Faces of a stud profile, written to JSON as their names rather than as numbers.
 */
using System.Text.Json.Serialization;

namespace RenraNex.Operations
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
