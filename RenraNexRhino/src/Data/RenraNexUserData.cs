using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.FileIO;
using RenraNex.Projects;
using RenraNexRhino.Data;
using System;
using System.Text.Json;

namespace RenraNexRhino.Data
{
    public abstract class RenraNexUserData<TSFObject> : UserData, IRenraNexUserData where TSFObject : IRenraNexObject
    {
        public Guid RenraNexObjectId { get; set; }
        public Guid StructureId { get; set; }

        public TSFObject RenraNexObject { get; set; }



        /// <summary>
        /// Objects with no linked RenraNex object are not saved with the document, so their user
        /// data is dropped on save.
        /// </summary>
        public override bool ShouldWrite => RenraNexObject != null;

        public RenraNexUserData() { }


        /// <summary>
        /// Relinks the instance of <see cref="RenraNexObject"/> to the passed <see cref="RenraNexProject"/> instance.
        /// </summary>
        public void RelinkToProject(RenraNexProject project)
        {
            // Replaces the deserialized copy with the instance held by the given project, so edits
            // affect the project's own object.
            this.RenraNexObject = GetProjectObject(project);
        }

        protected abstract TSFObject GetProjectObject(RenraNexProject project);


        /// <summary>
        /// Copies share the same RenraNex object instance and ids as the source rather than
        /// getting new ones.
        /// </summary>
        protected override void OnDuplicate(UserData source)
        {
            if (source is RenraNexUserData<TSFObject> userData)
            {
                RenraNexObject = userData.RenraNexObject;
                RenraNexObjectId = userData.RenraNexObjectId;
                StructureId = userData.StructureId;
            }

            base.OnDuplicate(source);
        }


        protected override bool Read(BinaryArchiveReader archive)
        {
            ArchivableDictionary dict = archive.ReadDictionary();

            // The keys read here must match the ones written in Write; a missing key or a
            // malformed id throws instead of returning false.
            this.RenraNexObjectId = Guid.Parse(dict["RenraNexObjectId"].ToString());
            this.StructureId = Guid.Parse(dict["StructureId"].ToString());
            // The object comes back as a standalone copy from JSON until RelinkToProject points it
            // at a project instance.
            this.RenraNexObject = JsonSerializer.Deserialize<TSFObject>(dict["RenraNexObject"].ToString());


            return !archive.ReadErrorOccured;
        }

        protected override bool Write(BinaryArchiveWriter archive)
        {
            ArchivableDictionary dict = new ArchivableDictionary(1, "MemberData");
            
            dict.Set("RenraNexObjectId", RenraNexObjectId);
            dict.Set("StructureId", StructureId);
            // The RenraNex object is stored as a JSON string, so only what System.Text.Json
            // serializes for TSFObject survives a save.
            dict.Set("RenraNexObject", JsonSerializer.Serialize(RenraNexObject));

            archive.WriteDictionary(dict);
            

            return !archive.WriteErrorOccured;
        }

    }
}
