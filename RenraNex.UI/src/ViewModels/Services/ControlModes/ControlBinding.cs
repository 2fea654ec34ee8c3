/*
 * Immutable link from one platform control identifier to the RenraNex object it stands for and
 * that object's structure; ToString prints all three.
 */
namespace RenraNex.UI.ViewModels.Services.ControlModes;

public class ControlBinding<TControlIdentifier>(TControlIdentifier controlIdentifier, Guid renraNexObjectId, Guid structureId)
    : IControlBinding<TControlIdentifier>
{
    public TControlIdentifier ControlIdentifier { get; } = controlIdentifier;

    public Guid RenraNexObjectId { get; } = renraNexObjectId;

    public Guid StructureId { get; } = structureId;

    public override string ToString()
    {
        return $"CID: {ControlIdentifier}, SFID: {RenraNexObjectId}, StructureId: {StructureId}";
    }
}
