/*
 * Tree of named subassemblies, each holding its own member ids and child nodes.
 */
namespace RenraNex.Sandbox.GH.AssemblySteps.Model;

using System;
using System.Collections.Generic;
using System.Linq;

public interface ISubAssembly
{
    string Name { get; }
    IReadOnlyList<ISubAssembly> SubAssemblies { get; }
    IReadOnlyList<Guid> Members { get; }
    void Add(ISubAssembly child);
    void AddMembers(IEnumerable<Guid> ids);
}

public class SubAssembly : ISubAssembly
{
    public string Name { get; }

    /// <summary>
    /// Built anew on each read with direct children first, then every descendant, so a list read
    /// earlier misses later Add calls.
    /// </summary>
    public IReadOnlyList<ISubAssembly> SubAssemblies
    {
        get
        {
            var all = new List<ISubAssembly>();
            all.AddRange(_children);
            all.AddRange(_children.SelectMany(c => c.SubAssemblies));
            return all.AsReadOnly();
        }
    }

    /// <summary>
    /// Own ids come first, then each child's subtree, and duplicates are kept, so a child added
    /// twice counts its members twice.
    /// </summary>
    public IReadOnlyList<Guid> Members
    {
        get
        {
            var all = new List<Guid>();
            all.AddRange(_members);
            all.AddRange(_children.SelectMany(c => c.Members));
            return all.AsReadOnly();
        }
    }

    private readonly List<ISubAssembly> _children = new();
    private readonly List<Guid> _members = new();

    public SubAssembly(string name) => Name = name;
    public void Add(ISubAssembly child) => _children.Add(child);
    public void AddMembers(IEnumerable<Guid> ids) => _members.AddRange(ids);
}
