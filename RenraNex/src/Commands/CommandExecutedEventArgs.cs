/*
 * Read-only payload of CommandManager.OnCommandExecuted: the command, whether it succeeded,
 * whether it counts in undo history, and whether it ran as execute, undo or redo.
 */
namespace RenraNex.Commands;

public class CommandExecutedEventArgs
{
	public ICommand Command { get; private set; }

	public bool Success { get; private set; }

	public bool AddedToHistory { get; private set; }

	public CommandExecutionType ExecutionType { get; private set; }

	public CommandExecutedEventArgs(ICommand command, bool success, bool addedToHistory, CommandExecutionType type)
	{
		Command = command;
		Success = success;
		AddedToHistory = addedToHistory;
		ExecutionType = type;
	}
}
