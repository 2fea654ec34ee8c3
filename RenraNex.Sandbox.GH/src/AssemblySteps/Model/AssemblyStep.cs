namespace RenraNex.Sandbox.GH.AssemblySteps.Model;

using System;
using System.Collections.Generic;
using System.Linq;

public class AssemblyStep
{
    public List<string> Add { get; }
    public string To { get; }

    public AssemblyStep(List<string> add, string to)
    {
        Add = add;
        To = to;
    }

    /// <summary>
    /// Parse an assembly step from input string.
    /// Component names only (parent-child hierarchy is preserved during execution).
    /// Example: "1-Wall/9-Window, 10-Door"
    /// </summary>
    public static AssemblyStep From(string input)
    {
        // Only the first '/' splits the input; anything after it, including further slashes,
        // becomes part of the added names.
        var slashIndex = input.IndexOf('/');
        if (slashIndex < 0)
            throw new ArgumentException($"Input must contain a '/' separator: '{input}'");

        var to = input.Substring(0, slashIndex).Trim();
        var addPart = input.Substring(slashIndex + 1);

        // Added names and the target are trimmed, so "1-Wall /9-Window" gives the target
        // "1-Wall".
        var add = addPart.Split(',').Select(s => s.Trim()).ToList();

        return new AssemblyStep(add, to);
    }
}
