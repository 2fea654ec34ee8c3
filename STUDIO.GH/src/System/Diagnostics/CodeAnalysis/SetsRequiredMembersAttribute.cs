using System.Diagnostics.CodeAnalysis;

namespace System.Diagnostics.CodeAnalysis;

#if !NET7_0_OR_GREATER
#pragma warning disable IDE0079 // Remove unnecessary suppression
[ExcludeFromCodeCoverage]
#pragma warning restore IDE0079 // Remove unnecessary suppression
[AttributeUsage(AttributeTargets.Constructor, Inherited = false)]
internal sealed class SetsRequiredMembersAttribute : Attribute
{
    // Indicates that a constructor sets all required members for the current type, and callers
    // do not need to worry about initializing them.
    public SetsRequiredMembersAttribute()
    {

    }
}
#endif
