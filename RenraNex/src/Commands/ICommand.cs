/*
 * Commands are serialized through a discriminated converter. Execute and Undo report their outcome
 * as a bool.
 */
using STUDIO.Core.Serialization.Discriminated;
using System.Text.Json.Serialization;

namespace RenraNex.Commands
{
  /// <summary>
  /// Interface for a command.
  /// </summary>
  [JsonConverter(typeof(DiscriminatedConverter<ICommand>))]
  public interface ICommand
  {
    bool Execute();
    bool Undo();
  }
  /// <summary>
  /// Identifies which of the three operations is being performed.
  /// </summary>
  public enum CommandExecutionType
  {
    Execute,
    Undo,
    Redo
  }
}
