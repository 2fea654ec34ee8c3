/*
 * Declares a sealed attribute type that has no members.
 */
namespace Microsoft.CodeAnalysis
{
    sealed class EmbeddedAttribute : System.Attribute { }
}
