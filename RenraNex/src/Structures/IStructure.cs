using STUDIO.Core.DataStructures;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;

namespace RenraNex.Structures;

/// <summary>
/// A structure is an Assembly that is the top of the heiarchy.  It can containg more Members and more Assemblies and has the ability to generate Connections.
/// </summary>
public interface IStructure : IAssembly, IRenraNexObject, Identifiable, IScalable, ITransformable, IBoundable3d
{
    /// <summary>
    /// Gets or sets the members of this structure.
    /// </summary>
    Table<Member> Members { get; }

    /// <summary>
    /// Gets the connections of this structure.
    /// </summary>
    Table<Connection> Connections { get; }

    /// <summary>
    /// Gets or sets the assemblies of this structure.
    /// </summary>
    Table<Assembly> Assemblies { get; }
}
