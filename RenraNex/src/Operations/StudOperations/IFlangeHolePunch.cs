/*
 * An operation type punched in a flange, whose VerticalOffset FlangeConnectionGenerator adds to
 * the alignment plane.
 */
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Operations.StudOperations
{
    public interface IFlangeHolePunch : IStudOperationType, IScalable
    {
        double VerticalOffset { get; }
    }
}
