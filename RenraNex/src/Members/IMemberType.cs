/*
 * Defines a member type as the component type of members, with a height, a width, a weight per
 * length and a profile curve. It holds a settable machine id and a machine, gives a member's label
 * plane and returns a list of operation prototypes, and it is serialized through the discriminated
 * converter.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Machines;
using RenraNex.Model;
using RenraNex.Operations;
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Members
{
    [JsonConverter(typeof(DiscriminatedConverter<IMemberType>))]
    public interface IMemberType :
        IComponentType<Member, IMemberType>
    {
        double Height { get; }
        double Width { get; }
        WeightPerLength Weight { get; }

        Guid MachineId { get; set; }
        IMachine Machine { get; }

        ICurve Profile { get; }

        Plane GetMemberLabelPlane(Member member);

        List<IOperation> GetOperationPrototypes();
    }
}
