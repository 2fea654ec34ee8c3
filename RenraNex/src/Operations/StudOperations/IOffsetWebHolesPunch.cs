/*
 * A stud operation type that punches web holes at a set of offsets exposed read-only.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Operations.StudOperations
{
    public interface IOffsetWebHolesPunch : IStudOperationType, IScalable
    {
        IEnumerable<double> Offsets { get; }
    }
}
