/*
 * Immutable record tying a platform control object and its identifier to a project object and the
 * id of the structure it belongs to, with every value fixed at construction.
 */
using System;
using RenraNex.Projects;

namespace RenraNex.UI.ViewModels.Services.ControlModes
{
    public class RichControlBinding<TSFObject, TControlObject, TControlIdentifier> 
            where TSFObject : IRenraNexObject
    {
        public TControlObject ControlObject { get; }
        public TControlIdentifier ControlIdentifier { get; }
        public TSFObject RenraNexObject { get; }
        public Guid StructureId { get; }
        /// <summary>
        /// The platformObject argument is the value that ControlObject exposes.
        /// </summary>
        public RichControlBinding(
            TControlObject platformObject,
            TControlIdentifier controlIdentifier,
            TSFObject sfObject,
            Guid structureId)
        {
            ControlObject = platformObject;
            ControlIdentifier = controlIdentifier;
            RenraNexObject = sfObject;
            StructureId = structureId;
        }

        public override string ToString()
        {
            // Reads RenraNexObject.Id, so this throws if the object is null.
            return $"CID: {ControlIdentifier}, SFID: {RenraNexObject.Id}, StructureId: {StructureId}";
        }
    }
}
