/*
 * Groups members by id: the ids are resolved through the parent structure's member table to give
 * the member list and a combined bounding box, while subclasses define duplication, transformation
 * and which members fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;
using STUDIO.Core.Visualization;
using RenraNex.Members;
using RenraNex.Projects;

namespace RenraNex.Assemblies
{
  [Serializable]
  [JsonConverter(typeof(DiscriminatedConverter<IAssembly>))]
  public abstract class Assembly : RenraNexObject, IAssembly
  {
    #region Properties
    [JsonIgnore]
    public virtual Structures.Structure Parent { get; set; }

    [JsonInclude]
    public virtual List<Guid> MemberIds { get; set; }

    #endregion

    protected Assembly() : base()
    {
      // Each construction takes a fresh id and advances the shared colour generator.
      Id = Guid.NewGuid();
      Color = ColorGenerator.GlobalGenerator.Next();
    }

    public List<Member> GetMembers()
    {
      // Null MemberIds gives null; with no Parent every lookup yields null and is filtered out,
      // giving an empty list.
      return MemberIds?.Select(i => Parent?.Members[i]).Where(m => m != null).ToList();
    }

    public Box GetBoundingBox(Plane plane)
    {
      var boxes = GetMembers()?.Select(m => m.GetBoundingBox(plane));
      return boxes == null ? null : Box.Union(boxes);
    }

    public abstract IAssembly Duplicate();
    public abstract void Transform(Transform transform);
    public abstract bool CanAdd(Member member);
  }
}
