#if !NETCOREAPP2_0_OR_GREATER
namespace System.Collections.Generic
{
    /// <summary>
    /// Polyfill: KeyValuePair deconstruction (<c>foreach (var (key, value) in dictionary)</c>), built into .NET Core 2.0+.
    /// </summary>
    internal static class KeyValuePairDeconstruct
    {
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
#endif
