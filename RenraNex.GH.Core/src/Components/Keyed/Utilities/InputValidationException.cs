using System;

namespace RenraNex.GH.Core.Components.Keyed.Utilities;

/// <summary>
/// Thrown when a keyed input fails validation and the caller asked for an exception.
/// </summary>
public class InputValidationException : Exception
{
    /// <summary>The key of the input that failed validation.</summary>
    public string? ParameterKey { get; }

    /// <summary>
    /// With this constructor ParameterKey stays null, so catch handlers have to allow for a missing
    /// key.
    /// </summary>
    public InputValidationException()
        : base("Input validation failed")
    {
    }

    public InputValidationException(string key)
        : base($"Input validation failed for '{key}'")
    {
        // The accessors throw with this constructor, so the key of the failing input travels with
        // the exception.
        ParameterKey = key;
    }
}
