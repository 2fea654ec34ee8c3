/*
 * Sets the base shape of project objects: identifiable, scalable, named and attributable, with a
 * color written to JSON through the color converter on that property.
 */
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility;
using STUDIO.Core.Utility.Interfaces;
using System.Drawing;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.Projects
{
    public interface IRenraNexObject :
        Identifiable,
        IScalable,
        INamed,
        IAttributable
    {
        [JsonConverter(typeof(STUDIO.Core.Serialization.ColorJsonConverter))]
        Color Color { get; set; }
    }
}
