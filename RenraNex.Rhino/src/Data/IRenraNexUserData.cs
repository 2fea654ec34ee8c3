/*
 * Holds an object id and a structure id and can relink to a project.
 */
using RenraNex.Projects;
using System;

namespace RenraNex.Rhino.Data
{
    public interface IRenraNexUserData
    {
        Guid RenraNexObjectId { get; set; }
        Guid StructureId { get; set; }

        void RelinkToProject(RenraNexProject project);
    }
}
