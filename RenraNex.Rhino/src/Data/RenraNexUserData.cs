/*
 * Base for user data that links a Rhino object to a project object. It keeps the object's id, its
 * structure id and an instance of the object. Write stores these as one dictionary, with the
 * object as JSON, and Read restores them by the same keys. RelinkToProject swaps the deserialized
 * instance for the one the subclass finds in the project.
 */
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.FileIO;
using RenraNex.Projects;
using System;
using System.Text.Json;

namespace RenraNex.Rhino.Data
{
  public abstract class RenraNexUserData<TSFObject> : UserData, IRenraNexUserData
  where TSFObject : IRenraNexObject
  {
    protected abstract TSFObject GetProjectObject(RenraNexProject project);

    public Guid RenraNexObjectId { get; set; }
    public Guid StructureId { get; set; }

    public TSFObject RenraNexObject { get; set; }

    /// <summary>
    /// An entry with no linked object is not saved.
    /// </summary>
    public override bool ShouldWrite => RenraNexObject != null;

    public RenraNexUserData()
    { }

    protected RenraNexUserData(TSFObject renraNexObject, Guid structureId)
    {
      RenraNexObject = renraNexObject;
      RenraNexObjectId = renraNexObject.Id;
      StructureId = structureId;
    }

    public void RelinkToProject(RenraNexProject project)
    {
      RenraNexObject = GetProjectObject(project);
    }

    protected override void OnDuplicate(UserData source)
    {
      // The duplicate shares the source's object reference rather than a new instance.
      if (source is RenraNexUserData<TSFObject> data)
      {
        RenraNexObject = data.RenraNexObject;
        RenraNexObjectId = data.RenraNexObjectId;
        StructureId = data.StructureId;
      }

      base.OnDuplicate(source);
    }

    protected override bool Read(BinaryArchiveReader archive)
    {
      var dict = archive.ReadDictionary();
      // These keys must match those in Write. An id that Guid.Parse cannot read makes it throw
      // instead of returning false.
      RenraNexObjectId = Guid.Parse(dict["RenraNexObjectId"].ToString());
      StructureId = Guid.Parse(dict["StructureId"].ToString());
      // This yields a separate instance, not the project's own, until RelinkToProject runs.
      RenraNexObject = JsonSerializer.Deserialize<TSFObject>(dict["RenraNexObject"].ToString());

      return !archive.ReadErrorOccured;
    }

    protected override bool Write(BinaryArchiveWriter archive)
    {
      var dict = new ArchivableDictionary(1, "MemberData");
      dict.Set("RenraNexObjectId", RenraNexObjectId);
      dict.Set("StructureId", StructureId);

      dict.Set("RenraNexObject", JsonSerializer.Serialize(RenraNexObject));

      archive.WriteDictionary(dict);

      return !archive.WriteErrorOccured;
    }
  }
}
