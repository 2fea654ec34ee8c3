/*
 * Collects members from one or more structures and asks for two naming options: whether to include
 * an assembly prefix, and a vertical member cutoff. It then builds one ApplyStandardNaming command
 * for each distinct structure among the selected members and wraps them in a CompositeCommand. The
 * option values are read only after the option prompt ends.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Rhino.Data;
using RenraNex.Structures;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.Commands.Structure
{
    public class ApplyStandardNaming_Command : RenraNexRhinoCommand
    {
        public static ApplyStandardNaming_Command Instance { get; private set; }

        public ApplyStandardNaming_Command()
        {
            Instance = this;
        }

        public override string EnglishName => "SFApplyStandardNaming";
        
        protected override Result CreateCommand( RhinoDoc doc, RunMode mode, out ICommand command )
        {
            command = null;
            
            // Get the renranex objects that we want to apply naming to
            var prompttext = "Select at least one member from each structure to apply standard naming to";
            var result = new GetMemberObject().GetRenraNexObjects( prompttext, 1, 0, out var bindings );
            
            if ( result != Result.Success )
            {
                return result;
            }
            
            bool includeAssemblyPrefix = false;
            // The default cutoff is 0.5; the option below limits it to the range 0.0 to 1.0.
            double verticalMemberCutoff = 0.5;
            
            using ( var go = new GetOption() )
            {
                // Pressing Enter returns Nothing, which ends the loop and accepts the shown
                // values.
                go.AcceptNothing( true );
                
                var includeAssemblyPrefixToggle = new OptionToggle( includeAssemblyPrefix, "False", "True" );
                go.AddOptionToggle( "IncludeAssemblyPrefix", ref includeAssemblyPrefixToggle );

                var cutoffValue = new OptionDouble( verticalMemberCutoff, 0.0, 1.0 );
                go.AddOptionDouble( "VerticalCutoff", ref cutoffValue );
                
                go.SetCommandPrompt( "Options" );

                GetResult getResult;
                // Re-prompts while the user keeps changing options; cancelling returns that result
                // with no command.
                do
                {
                    getResult = go.Get();
                    if ( go.CommandResult() != Result.Success )
                    {
                        return go.CommandResult();
                    }
                }
                while ( getResult == GetResult.Option );
                
                // Read after the loop so the last toggle and number changes are used.
                includeAssemblyPrefix = includeAssemblyPrefixToggle.CurrentValue;
                verticalMemberCutoff = cutoffValue.CurrentValue;
            }
            
            // Distinct runs on the Structure objects, so several members of one structure yield
            // one command.
            var structureIds = bindings.Select( m => m.RenraNexObject.Structure ).Distinct()
                                       .Select( s => s.Id );
            
            var commands = new List<ICommand>();
            
            foreach(var structureId in structureIds)
            {
                commands.Add( new ApplyStandardNaming( structureId, includeAssemblyPrefix, verticalMemberCutoff ) );
            }
            
            command = new CompositeCommand(commands);
            return Result.Success;
        }
    }
}
