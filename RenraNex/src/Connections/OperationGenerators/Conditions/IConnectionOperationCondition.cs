/*
 * Contract for testing whether an operation should be generated for a member at a given
 * connection. It is serialized through InterfaceJsonConverter.
 */
using RenraNex.Members;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization;

namespace RenraNex.Connections.OperationGenerators.Conditions
{
    [JsonConverter(typeof(InterfaceJsonConverter<IConnectionOperationCondition>))]
    public interface IConnectionOperationCondition
    {
        bool IsSatisfied(Member member, Connection connection);
    }
}
