namespace RenraNex.Commands;

/// <summary>
/// Represents a command that performs no operation.
/// </summary>
public class NoChange : IChange<object>
{
    /// <summary>
    /// Applies a change to the specified object. This implementation performs no modification on the provided value.
    /// </summary>
    /// <param name="value">The object passed in as a value for the change. In this implementation, the value remains unmodified.</param>
    public void Apply(object value)
    {
        // no change
    }
    /// <summary>
    /// Fixed text for display, since the change has no state.
    /// </summary>
    public override string ToString() => "NoChange";
}
