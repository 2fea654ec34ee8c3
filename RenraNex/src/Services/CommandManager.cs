namespace RenraNex.Services {
    /// <summary>
    /// Registered as a singleton by AddRenraNexCore.
    /// </summary>
    internal class CommandManager : ICommandManager {

    }
}
