/*
 * Declares ICommandManager, an interface with no members, so implementing it requires nothing.
 */
namespace RenraNex.Services
{
    public interface ICommandManager { }
}
