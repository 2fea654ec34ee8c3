/*
 * Extension methods write a string-keyed dictionary into a GH_IO chunk tree and read it back.
 * SetDictionary creates a chunk named by the key, holding a Count and a Values chunk with one
 * Pair_i chunk per entry, each carrying Key and Value. GetDictionary walks the same layout by
 * index. GetSetter and GetGetter pick a typed lambda for bool, double, int or string, and throw
 * NotSupportedException for any other T.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GH_IO.Serialization;

namespace STUDIO.GH.Serialization;

public static class DictionarySerializer
{

    public static void SetDictionary<T>(this GH_IWriter writer, string key, Dictionary<string, T> dictionary)
    {
        // The list snapshot gives each entry an index in enumeration order, so {"a":1,"b":2}
        // becomes Pair_0 (Key "a", Value 1) and Pair_1 (Key "b", Value 2).
        List<KeyValuePair<string, T>> list = dictionary.ToList();

        GH_IWriter outerChunk = writer.CreateChunk(key);
        outerChunk.SetInt32("Count", list.Count);

        GH_IWriter innerChunk = outerChunk.CreateChunk("Values");
        Action<GH_IWriter, string, T> setValue = GetSetter<T>();

        for (int i = 0; i < list.Count; i++)
        {
            GH_IWriter pairChunk = innerChunk.CreateChunk($"Pair_{i}");
            pairChunk.SetString("Key", list[i].Key);

            setValue(pairChunk, "Value", list[i].Value);
        }
    }

    public static Dictionary<string, T> GetDictionary<T>(this GH_IReader reader, string key)
    {
        Dictionary<string, T> dictionary = [];
        // A missing outer chunk throws here, which TryGetDictionary turns into false.
        GH_IReader outerChunk = reader.FindChunk(key) ?? throw new KeyNotFoundException($"Chunk with key '{key}' not found.");

        int count = outerChunk.GetInt32("Count");

        GH_IReader innerChunk = outerChunk.FindChunk("Values");
        Func<GH_IReader, string, T> getValue = GetGetter<T>();

        // Pairs are read only up to the stored Count, so the read depends on Count matching the
        // Pair_i chunks written.
        for (int i = 0; i < count; i++)
        {
            GH_IReader pairChunk = innerChunk.FindChunk($"Pair_{i}");
            string k = pairChunk.GetString("Key");
            T v = getValue(pairChunk, "Value");

            // Add throws if two pairs carry the same key.
            dictionary.Add(k, v);
        }

        return dictionary;
    }

    /// <summary>
    /// Any exception from the read, such as an unsupported T, a missing chunk or a duplicate key,
    /// gives false with a null dictionary.
    /// </summary>
    public static bool TryGetDictionary<T>(this GH_IReader reader, string key, [NotNullWhen(true)] out Dictionary<string, T>? dictionary)
    {
        try
        {
            dictionary = reader.GetDictionary<T>(key);
            return true;
        }
        catch
        {
            dictionary = default;
            return false;
        }
    }

    static Action<GH_IWriter, string, T> GetSetter<T>()
    {
        // The cast through object is needed because the compiler cannot convert Action<..., bool>
        // to Action<..., T>; it succeeds at runtime because the guard proves T is exactly that
        // type.
        return typeof(T) switch
        {
            Type t when t == typeof(bool) => (Action<GH_IWriter, string, T>)(object)SetBool(),
            Type t when t == typeof(double) => (Action<GH_IWriter, string, T>)(object)SetDouble(),
            Type t when t == typeof(int) => (Action<GH_IWriter, string, T>)(object)SetInt(),
            Type t when t == typeof(string) => (Action<GH_IWriter, string, T>)(object)SetString(),
            _ => throw new NotSupportedException($"Type {typeof(T)} is not supported for dictionary serialization.")
        };
    }

    static Func<GH_IReader, string, T> GetGetter<T>()
    {
        return typeof(T) switch
        {
            Type t when t == typeof(bool) => (Func<GH_IReader, string, T>)(object)GetBool(),
            Type t when t == typeof(double) => (Func<GH_IReader, string, T>)(object)GetDouble(),
            Type t when t == typeof(int) => (Func<GH_IReader, string, T>)(object)GetInt(),
            Type t when t == typeof(string) => (Func<GH_IReader, string, T>)(object)GetString(),
            _ => throw new NotSupportedException($"Type {typeof(T)} is not supported for dictionary deserialization.")
        };
    }

    /// <summary>
    /// Each pair adapts one typed GH_IO call to the common (chunk, key, value) shape that GetSetter
    /// and GetGetter return.
    /// </summary>
    static Action<GH_IWriter, string, bool> SetBool() => (writer, key, value) => writer.SetBoolean(key, value);
    static Func<GH_IReader, string, bool> GetBool() => (reader, key) => reader.GetBoolean(key);
    static Action<GH_IWriter, string, double> SetDouble() => (writer, key, value) => writer.SetDouble(key, value);
    static Func<GH_IReader, string, double> GetDouble() => (reader, key) => reader.GetDouble(key);
    static Action<GH_IWriter, string, int> SetInt() => (writer, key, value) => writer.SetInt32(key, value);
    static Func<GH_IReader, string, int> GetInt() => (reader, key) => reader.GetInt32(key);
    static Action<GH_IWriter, string, string> SetString() => (writer, key, value) => writer.SetString(key, value);
    static Func<GH_IReader, string, string> GetString() => (reader, key) => reader.GetString(key);
}
