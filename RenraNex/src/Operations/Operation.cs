/*
 * Abstract operation placed at a position along an element, carrying its source and creator. It is
 * serialized with a discriminated converter over the abstract type.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Serialization.Discriminated.Converters;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Operations;

[JsonConverter(typeof(DiscriminatedConverter<Operation>))]
public abstract class Operation : IOperation
{
    public abstract IOperation Duplicate();
    public double Location { get; set; }
    public OperationSource OperationSource { get; set; }
    public Guid Creator { get; set; }
    public virtual string Name { get; set; } = string.Empty;
    public Operation(double location, OperationSource operationSource, Guid creator)
    {
        this.Location = location;
        this.OperationSource = operationSource;
        this.Creator = creator;
    }
    /// <summary>
    /// Only Location scales, so a location of 120 with factor 0.5 becomes 60; the name, source and
    /// creator stay as they are.
    /// </summary>
    public virtual void Scale(double factor) => Location *= factor;
}
