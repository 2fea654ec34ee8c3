/*
 * Contract for producing the operations for one member at a connection. It is scalable and
 * serialized through InterfaceJsonConverter.
 */
using RenraNex.Members;
using RenraNex.Operations;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Connections.OperationGenerators
{
    [JsonConverter(typeof(InterfaceJsonConverter<IConnectionOperationGenerator>))]
    public interface IConnectionOperationGenerator : IScalable
    {
        List<IOperation> GetOperations(Member member, Connection connection);
    }
}
