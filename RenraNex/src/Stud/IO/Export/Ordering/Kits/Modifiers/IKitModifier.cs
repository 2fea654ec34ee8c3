/*
 * Changes a kit using a list of member-list checks and returns nothing, and implementations are
 * serialized through the discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Utility.QC.Assembly;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.IO.Export.Ordering.Kits.Modifiers
{
    [JsonConverter(typeof(DiscriminatedConverter<IKitModifier>))]
    public interface IKitModifier
    {
        void Modify(Kit kit, List<IMemberListCheck> checks);
    }
}
