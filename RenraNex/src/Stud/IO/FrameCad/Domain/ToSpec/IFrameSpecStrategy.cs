/*
 * Lays out members as a frame spec under given arguments, and CanLayout reports whether that works
 * for the same members and arguments.
 */
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Members;
using RenraNex.Stud.IO.FrameCad.Spec;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.IO.FrameCad.Domain.ToSpec
{
    [JsonConverter(typeof(DiscriminatedConverter<IFrameSpecStrategy>))]
    public interface IFrameSpecStrategy
    {
        bool CanLayout(IEnumerable<Member> members, SpecGenArgs args);

        FrameSpec Layout(IEnumerable<Member> members, SpecGenArgs args);
    }
}
