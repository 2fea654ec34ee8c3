/*
 * Assemblies are groups of members held by Guid under a parent structure. They are serialized
 * through a discriminated converter, so implementations round-trip by their concrete type.
 */
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Assemblies
{
  [JsonConverter(typeof(DiscriminatedConverter<IAssembly>))]
  public interface IAssembly : IRenraNexObject, 
    Identifiable, IScalable, INamed, IAttributable, ITransformable, IBoundable3d
  {
    Structures.Structure Parent { get; set; }

    /// <summary>
    /// MemberIds stores the references, and GetMembers resolves them to member objects.
    /// </summary>
    List<Guid> MemberIds { get; set; }
    List<Member> GetMembers();
    IAssembly Duplicate();
    bool CanAdd(Member member);

  }
  public interface IAssemblyGenerator
  {
    IEnumerable<IAssembly> GenerateAssemblies(IEnumerable<Member> members);
  }
  /// <summary>
  /// The typed variant returns its own type from Duplicate, hiding the untyped version.
  /// </summary>
  public interface IAssembly<TSelf> : IAssembly, IPrototype<TSelf> where TSelf : IAssembly<TSelf>
  {
    new TSelf Duplicate();
  }

}
