using System;
using RenraNex.Projects;

namespace RenraNexRhino.Data
{
    ///<summary>Holds ObjectIds of RenraNex objects stored in RenraNexRhino root.</summary>
    public interface IRenraNexUserData
    {
        Guid RenraNexObjectId { get; set; }

        /// <summary>
        /// The assembly naming command groups picked members by this id.
        /// </summary>
        Guid StructureId { get; set; }
        void RelinkToProject(RenraNexProject project);
    }
}
