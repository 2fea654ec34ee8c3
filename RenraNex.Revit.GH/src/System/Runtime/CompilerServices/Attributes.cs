/*
 * Internal definitions of compiler-recognized attributes in System.Runtime.CompilerServices, found
 * by full name, which let the compiler emit and honour newer language features such as required
 * members, custom interpolated string handlers, overload priorities and module initializers.
 */
namespace System.Runtime.CompilerServices;

/// <summary>
/// Among otherwise applicable overloads, the compiler prefers the one with the higher Priority.
/// </summary>
[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal sealed class OverloadResolutionPriorityAttribute(int priority) : Attribute
{
    public int Priority { get; } = priority;
}

/// <summary>
/// The compiler places this on types and members declared with the required keyword.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal sealed class RequiredMemberAttribute : Attribute
{
    public RequiredMemberAttribute() { }
}


[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal sealed class InterpolatedStringHandlerAttribute : Attribute
{
    public InterpolatedStringHandlerAttribute() { }
}

/// <summary>
/// A static method marked with this attribute runs once when the module is loaded.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = false)]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal sealed class ModuleInitializerAttribute : Attribute
{ }
