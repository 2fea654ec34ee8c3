/*
 * Gives the waste between two members as a double, and implementations are serialized through the
 * discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Members;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.QC.WebRemovals.Waste
{
    [JsonConverter(typeof(DiscriminatedConverter<IWasteTrigger>))]
    public interface IWasteTrigger
    {
        double GetWasteBetween(Member m1, Member m2);
    }
}
