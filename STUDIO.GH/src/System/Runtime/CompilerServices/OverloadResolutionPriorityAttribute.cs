using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices;

#if !NET9_0_OR_GREATER
#pragma warning disable IDE0079 // Remove unnecessary suppression
[ExcludeFromCodeCoverage]
#pragma warning restore IDE0079 // Remove unnecessary suppression
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
internal sealed class OverloadResolutionPriorityAttribute : Attribute
{
    // Exposes this attribute being usable
    public OverloadResolutionPriorityAttribute(int priority)
    {
        Priority = priority;
    }

    public int Priority { get; }
}
#endif
