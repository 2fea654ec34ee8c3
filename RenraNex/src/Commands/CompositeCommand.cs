/*
 * Groups commands into one undoable step: Execute runs Commands in order and stops at the first
 * one that returns false, and Undo reverts only the ones that succeeded, newest first.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Commands;

[Serializable]
[JsonDerivedType(typeof(CompositeCommand), "RenraNex.Commands.CompositeCommand")]
public class CompositeCommand : ICommand
{
	public List<ICommand> Commands { get; set; } = new List<ICommand>();

	private List<ICommand> _executedCommands = new List<ICommand>();

	public CompositeCommand()
	{
	}

	[JsonConstructor]
	public CompositeCommand(List<ICommand> commands)
	{
		Commands = commands;
	}

	public void Add(ICommand command)
	{
		Commands.Add(command);
	}

	public bool Execute()
	{
		// Reset on each run so that Undo, which CommandManager calls when Execute returns false,
		// reverts just this run's completed children.
		_executedCommands = new List<ICommand>();
		foreach (ICommand command in Commands)
		{
			if (command.Execute())
			{
				_executedCommands.Add(command);
				continue;
			}
			return false;
		}
		return true;
	}

	public bool Undo()
	{
		for (int i = _executedCommands.Count - 1; i >= 0; i--)
		{
			_executedCommands[i].Undo();
		}
		return true;
	}
}
