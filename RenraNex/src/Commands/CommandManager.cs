using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using STUDIO.Auth.Cognito;
using RenraNex.Projects;
using RenraNex.Web;

namespace RenraNex.Commands;

/// <summary>
/// Keeps undo and redo history for commands and raises events after each attempt.
/// </summary>
public class CommandManager
{
	public delegate void OnCommandExecutedEvent(object sender, CommandExecutedEventArgs e);

	public delegate void OnCommandFailedEvent(string msg);

	private Stack<ICommand> _undoStack;

	private Stack<ICommand> _redoStack;

	/// <summary>
	/// Lazily created by Instance; the setter lets callers swap or reset the shared manager.
	/// </summary>
	private static CommandManager _commandManager;

	/// <summary>
	/// Event that is fired whenever a command is successfully invoked by this <see cref="T:RenraNex.Commands.CommandManager" />
	/// </summary>
	public static event OnCommandExecutedEvent OnCommandExecuted;

	/// <summary>
	/// Event that is fired whenever a command fails due to a failure in the command itself, or due to an environmental issue (i.e.
	/// attempting to undo when there is no more undo history).
	/// </summary>
	public static event OnCommandFailedEvent OnCommandFailed;

	public static CommandManager Instance
	{
		get
		{
			if (_commandManager == null)
			{
				_commandManager = new CommandManager();
			}
			return _commandManager;
		}
		set
		{
			_commandManager = value;
		}
	}

	private CommandManager()
	{
		_undoStack = new Stack<ICommand>();
		_redoStack = new Stack<ICommand>();
	}

	/// <summary>
	/// Execute the reversible with the assumption that it has not already been executed.
	/// </summary>
	public bool Execute(ICommand command, bool addToHistory = true)
	{
		bool succeeded = true;
		try
		{
			// A command that throws sets succeeded false, so the executed event reports failure
			// and nothing is pushed to history.
			succeeded = command.Execute();
			if (succeeded)
			{
				if (addToHistory)
				{
					_undoStack.Push(command);
					// Any new executed command invalidates the redo history.
					_redoStack.Clear();
				}
			}
			else
			{
				// A command that returns false is undone so partial changes do not remain.
				command.Undo();
			}
		}
		catch (Exception ex)
		{
			succeeded = false;
			OnCommandFailed?.Invoke("Command execution failed with the following error: " + ex.Message);
		}
		// Raised even after an exception, so listeners always see one event per call.
		OnCommandExecuted?.Invoke(this, new CommandExecutedEventArgs(command, succeeded, addToHistory, CommandExecutionType.Execute));
		return succeeded;
	}
    public bool Undo()
    {
        bool success = true;
        ICommand command;
        if (_undoStack.Count > 0)
        {
            // The command is popped before Undo runs, so a failed or throwing undo drops it from
            // both stacks.
            command = _undoStack.Pop();
        }
        else
        {
            OnCommandFailed?.Invoke("No actions to undo.");
            return false; // No commands to undo
        }

        try
        {
            success = command.Undo();
            if (success)
            {
                _redoStack.Push(command);
            }
        }
        catch (Exception ex)
        {
            success = false;
            OnCommandFailed?.Invoke("Command undo failed with the following error: " + ex.Message);
        }
        OnCommandExecuted?.Invoke(this, new CommandExecutedEventArgs(command, success, true, CommandExecutionType.Undo));
        return success;

    }

    public bool Redo()
    {
        bool success = true;
        ICommand command;
        if (_redoStack.Count > 0)
        {
            command = _redoStack.Pop();
        }
        else
        {
            OnCommandFailed?.Invoke("No actions to redo.");
            return false; // No commands to redo
        }

        try
        {
            // Redo calls Execute again, so commands must be able to run a second time after Undo.
            success = command.Execute();
            if (success)
            {
                _undoStack.Push(command);
            }
        }
        catch (Exception ex)
        {
            success = false;
            OnCommandFailed?.Invoke("Command redo failed with the following error: " + ex.Message);
        }
        OnCommandExecuted?.Invoke(this, new CommandExecutedEventArgs(command, success, true, CommandExecutionType.Redo));
        return success;
    }

	/// <summary>
	/// Clear all commands from this <see cref="T:RenraNex.Commands.CommandManager" />
	/// </summary>
	public void Clear()
	{
		_undoStack.Clear();
		_redoStack.Clear();
	}

    public async Task ExecuteWeb(ICommand command)
    {
        // Nothing is sent unless the user is signed in; the failure is reported through
        // OnCommandFailed instead.
        if (!STUDIOAuthenticationManager.Instance.IsAuthenticated())
        {
            OnCommandFailed?.Invoke("You are not authorized the invoke this command.  Please login and try again.");
            return;
        }
        var request = new CommandRequestBody(RenraNexProject.ActiveProject, command);
        var str = JsonSerializer.Serialize(request);
        // The service returns the whole project; a null result leaves the active project
        // unchanged.
        var project = await Api.Post<RenraNexProject>(Api.ApiType.CommandsApi, "ExecuteCommand", str);
        if (project != null)
        {
            RenraNexProject.ActiveProject = project;
        }
    }



}

/// <summary>
/// Payload sent to the commands service: the active project plus the command to run against it.
/// </summary>
internal class CommandRequestBody
{
	public RenraNexProject Project { get; set; }

	public ICommand Command { get; set; }


	public CommandRequestBody(RenraNexProject project, ICommand command)
	{
		Project = project;
		Command = command;
	}
}
