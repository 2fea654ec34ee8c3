/*
 * Internal definitions of nullable-analysis attributes in the System.Diagnostics.CodeAnalysis
 * namespace; the C# compiler finds these attributes by their full name, so declaring them here
 * enables its flow analysis on target frameworks whose libraries do not include them.
 */
namespace System.Diagnostics.CodeAnalysis;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = false)]
[ExcludeFromCodeCoverage]
internal sealed class AllowNullAttribute : Attribute
{
    public AllowNullAttribute()
    { }
}

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
[ExcludeFromCodeCoverage]
internal sealed class MaybeNullWhenAttribute : Attribute
{
    /// <summary>
    /// ReturnValue is the method result that allows null in the parameter; with
    /// [MaybeNullWhen(false)] on an out argument, a false return means the out value may be null.
    /// </summary>
    public MaybeNullWhenAttribute(bool returnValue) => ReturnValue = returnValue;
    public bool ReturnValue { get; }
}

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
[ExcludeFromCodeCoverage]
internal sealed class NotNullWhenAttribute : Attribute
{
    /// <summary>
    /// With [NotNullWhen(true)], a true return tells the compiler the argument is not null
    /// afterwards.
    /// </summary>
    public NotNullWhenAttribute(bool returnValue) => ReturnValue = returnValue;
    public bool ReturnValue { get; }
}

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
[ExcludeFromCodeCoverage]
internal sealed class ConstantExpectedAttribute : Attribute
{
    /// <summary>
    /// Min and Max give the range an argument constant is expected to fall in.
    /// </summary>
    public object? Min { get; set; }
    public object? Max { get; set; }

    public ConstantExpectedAttribute() { }
}


/// <summary>
/// Marks a method that never returns normally, so flow analysis treats code after a call to it as
/// unreachable.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = false)]
[ExcludeFromCodeCoverage]
internal sealed class DoesNotReturnAttribute : Attribute
{
    public DoesNotReturnAttribute() { }
}

/// <summary>
/// Tells the compiler this constructor sets all required members, so callers need no object
/// initializer for them.
/// </summary>
[AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
[ExcludeFromCodeCoverage]
internal sealed class SetsRequiredMembersAttribute : Attribute
{
    public SetsRequiredMembersAttribute() { }
}
