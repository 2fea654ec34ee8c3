using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices;

#if !NET7_0_OR_GREATER
#pragma warning disable IDE0079 // Remove unnecessary suppression
[ExcludeFromCodeCoverage]
#pragma warning restore IDE0079 // Remove unnecessary suppression
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
internal sealed class RequiredMemberAttribute : Attribute
{
    // Exposes this attribute being usable
    public RequiredMemberAttribute()
    {

    }
}
#endif
