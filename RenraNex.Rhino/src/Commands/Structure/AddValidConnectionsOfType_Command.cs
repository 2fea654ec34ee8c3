/*
 * Collects members from one or more structures and lets the user pick one project connection type
 * from a list option, confirmed with Enter. It then builds one AddValidConnectionsOfType command
 * for each distinct structure among the selected members and wraps them in a CompositeCommand.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Rhino.Data;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.Commands.Structure
{
    public class AddValidConnectionsOfType_Command : RenraNexRhinoCommand
    {
        public static AddValidConnectionsOfType_Command Instance { get; private set; }
        
        public AddValidConnectionsOfType_Command()
        {
            Instance = this;
        }

        public override string EnglishName => "SFAddValidConnectionsOfType";
        
        protected override Result CreateCommand( RhinoDoc doc, RunMode mode, out ICommand command )
        {
            command = null;
            
            // Get the renranex objects that we want to add connections on
            var prompttext = "Select at least one member from each structure to add connections to";
            // Takes one or more members with no upper limit; only their structures are used.
            var result = new GetMemberObject().GetRenraNexObjects( prompttext, 1, 0, out var bindings );
            
            if ( result != Result.Success )
            {
                return result;
            }
            
            // Defaults to the first project connection type; if the project has none, type stays
            // null and the command returns a failure.
            IConnectionType type = null;
            
            using ( GetOption go = new () )
            {
                // Pressing Enter returns Nothing, which confirms the currently chosen type.
                go.AcceptNothing( true );

                // Connection Types
                var connectionTypes = RenraNexProject.ActiveProject.ConnectionTypes;
                type = connectionTypes.FirstOrDefault();
                // Default index 0 matches the FirstOrDefault choice above. Labels pass through
                // RemoveSpecialCharacters.
                var optionIndex = go.AddOptionList( "Type", connectionTypes.Select( r => RemoveSpecialCharacters( r.Name ) ), 0 ); 
                
                go.SetCommandPrompt( "Options" );

                // Re-prompts after each list change so the user can keep adjusting before pressing
                // Enter.
                while ( true )
                {
                    GetResult get_rc = go.Get();
                    
                    if ( go.CommandResult() != Result.Success )
                    {
                        return go.CommandResult();
                    }
                    
                    if ( get_rc == GetResult.Nothing )
                    {
                        break;
                    }               
                    
                    if ( get_rc == GetResult.Option )
                    {
                        var option = go.Option();
                        
                        if ( option.Index == optionIndex ) 
                        {
                            var index = option.CurrentListOptionIndex;
                            // The list index maps back through ElementAt because the labels were
                            // built from the same sequence in the same order.
                            type = connectionTypes.ElementAt(index);
                            continue;
                        }
                    }
                    
                    // Any other result ends the loop and keeps the current type.
                    break;
                }
            }
            
            // Distinct runs on the Structure objects, so several members of one structure yield
            // one command. The query is evaluated lazily in the foreach.
            var structureIds = bindings.Select( m => m.RenraNexObject.Structure ).Distinct()
                                      .Select( s => s.Id );

            var commands = new List<ICommand>();
            
            if ( type == null )
            {
                return Result.Failure;
            }
            
            foreach(var structureId in structureIds)
            {
                commands.Add( new AddValidConnectionsOfType( structureId, type.Id ) );
            }

            command = new CompositeCommand(commands);
            return Result.Success;
        }
    }
}
