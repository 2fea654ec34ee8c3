/*
 * Collects the members to detail, then loops on a geometry prompt where the user can change the
 * rib member type, extendable connection type, axis adjuster and reverse flag before picking
 * points, curves or planar surfaces. Each picked object becomes a member intersector. Every
 * intersector gets an ExtendableDetailSetup built from the current option fields. One
 * AddExtensionDetail is made for each distinct structure among the selected members, and all of
 * them are wrapped in a CompositeCommand. The option choices are instance fields, so they carry
 * over to later runs on the same instance. An OptionState is rebuilt on every prompt pass to map
 * option indices back to their lists.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Projects;
using RenraNex.Rhino.Data;
using RenraNex.Stud.ConnectionTypes.Extendable;
using RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters;
using RenraNex.Stud.Functions.AddExtendableDetails;
using RenraNex.Stud.MemberTypes;
using RenraNex.Structures;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using GeometryConversions = STUDIO.RhinoCommon.Extensions.GeometryConversions;

namespace RenraNex.Rhino.Commands.Structure
{
    using Member = RenraNex.Members.Member;
    public class AddExtensionDetail_Command : RenraNexRhinoCommand
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed instance.
        /// </summary>
        public static AddExtensionDetail_Command Instance { get; private set; }
        
        public AddExtensionDetail_Command()
        {
            Instance = this;
        }

        public override string EnglishName => "SFAddExtensionDetail";

        /// <summary>
        /// The current option choices, read when the setups are built. _memberType and
        /// _connectionType are re-validated against the active project on every prompt pass. A null
        /// _axisAdjuster is shown as "None".
        /// </summary>
        private StudExtendableConnectionType _connectionType;
        private StudMemberType _memberType;
        private StudExtendableAxisAdjuster _axisAdjuster;
        private bool _reverse;
        
        /// <summary>
        /// Holds the indices Rhino returned for each option on one prompt. It also holds the lists
        /// in the same order as the option labels, so a picked CurrentListOptionIndex maps straight
        /// back to an object.
        /// </summary>
        private class OptionState
        {
            public List<StudMemberType> MemberTypes;
            public int MemberTypeIndex;
            
            public List<StudExtendableConnectionType> ConnectionTypes;
            public int ConnectionTypeIndex;
            
            public int AxisAdjusterIndex;
            
            public int ReverseOptionIndex;
            public OptionToggle ReverseToggle;
        }
        
        protected override Result CreateCommand( RhinoDoc doc, RunMode mode, out ICommand command )
        {
            command = null;
            
            // First get the renranex objects that we want to add detail to
            if ( !TryGetSelectedMembers( out var bindings, out var result ) )
            {
                return result;
            }
            
            // The GetObject is rebuilt on every pass so option labels, such as the AxisAdjuster
            // label, show the values just chosen.
            while ( true )
            {
                // Set up the GetObject options
                var go = CreateGetIntersectors( out var state );
                
                // Get the intersectors for this detail
                var getResult = go.GetMultiple( 1, 0 );
                
                // On cancel or a failed command result, the command stays null and that result is
                // returned.
                if ( getResult == GetResult.Cancel || go.CommandResult() != Result.Success )
                {
                    return go.CommandResult();
                }
                
                if ( getResult == GetResult.Object )
                {
                    // Fails when no picked object could be turned into an intersector, for example
                    // when only non-planar surfaces were picked.
                    if ( !TryCreateIntersectors( go, out var intersectors ) )
                    {
                        return Result.Failure;
                    }
                    
                    command = CreateCompositeCommand( bindings.Select( b => b.RenraNexObject ).ToList(), intersectors );
                    break;
                }
    
                if ( getResult == GetResult.Option )
                {
                    HandleOptionChange( go, state );
                    continue;
                }
                
                // Any other result, such as Nothing, ends the loop with command still null while
                // still returning Success.
                break;
            }

            return Result.Success;
        }

        private bool TryGetSelectedMembers( out List<RhinoControlBinding<Members.Member, CurveObject, MemberData>> bindings, out Result result )
        {
            var prompttext = "Select at least one member from each structure to add detail to";
            // Takes one or more members with no upper limit. The bindings are used later only to
            // find each member's structure.
            result = new GetMemberObject().GetRenraNexObjects( prompttext, 1, 0, out bindings );
            
            if ( result != Result.Success )
            {
                return false;
            }
            
            foreach ( var binding in bindings ) binding.ControlObject.Select( false );
                
            return true;
        }

        private GetObject CreateGetIntersectors(out OptionState state)
        {
            var go = new GetObject();
            
            // Accept points, curves and surfaces
            go.GeometryFilter = ObjectType.Point | ObjectType.Curve | ObjectType.Surface;
            
            // Set prompt
            go.SetCommandPrompt("Please select intersection geometry. Detail can be applied at point, curve, and/or plane intersections.");

            state = new OptionState();
            
            // Retrieve member types that are ribs
            var memberTypes = RenraNexProject.ActiveProject.MemberTypes
                                               .OfType<StudMemberType>()
                                               .Where( mt=> mt.Section == StudSection.R )
                                               .ToList();
            
            state.MemberTypes = memberTypes;
            
            // Keeps the previous choice while it still exists in the project. Otherwise it falls
            // back to the first rib type, or to null when the project has no R-section stud member
            // types.
            if (_memberType == null || !memberTypes.Contains(_memberType))
            {
                _memberType = memberTypes.FirstOrDefault();
            }
            
            // List values are reduced to letters and digits, so "Rib 2x4" is shown as "Rib2x4".
            // The initial index comes from IndexOf, which is -1 when _memberType is null.
            state.MemberTypeIndex = go.AddOptionList("ExtensionMemberType",
                                                     memberTypes.Select( t => RemoveSpecialCharacters( t.Name ) ),
                                                     memberTypes.IndexOf( _memberType ) );
            
            // Retrieve extendable connection types
            var connectionTypes = RenraNexProject.ActiveProject.ConnectionTypes
                                                   .OfType<StudExtendableConnectionType>()
                                                   .ToList();
            
            state.ConnectionTypes = connectionTypes;

            // Same fallback as for the member type: keep the previous choice if still present,
            // otherwise use the first extendable connection type, or null if there are none.
            if ( _connectionType == null || !connectionTypes.Contains( _connectionType ) )
            {
                _connectionType = connectionTypes.FirstOrDefault();
            }

            state.ConnectionTypeIndex = go.AddOptionList( "ExtensionConnectionType",
                                                          connectionTypes.Select( t => RemoveSpecialCharacters(t.Name) ),
                                                          connectionTypes.IndexOf( _connectionType ) );

            // The label embeds the current adjuster name, with every non-letter/digit replaced by
            // '_'. For example, SetLength with Length 48.5 gives "SetLength48.5", which becomes
            // "AxisAdjuster_SetLength48_5". Picking it opens a nested prompt rather than cycling a
            // value.
            state.AxisAdjusterIndex = go.AddOption( $"AxisAdjuster_{new string( GetAxisAdjusterName().Select( c => char.IsLetterOrDigit( c ) ? c : '_' ).ToArray() )}" );
            
            // Starts from the stored _reverse value. Rhino updates ReverseToggle in place through
            // the ref field when the user clicks it.
            state.ReverseToggle = new OptionToggle( _reverse,"False", "True" );
            state.ReverseOptionIndex = go.AddOptionToggle( "Reverse", ref state.ReverseToggle );
            
            return go;
        }
        
        /// <summary>
        /// Matches the picked option against the indices stored when the prompt was built and
        /// updates one field. The caller then loops, which rebuilds the prompt with the new values.
        /// </summary>
        private void HandleOptionChange(GetObject go, OptionState state)
        {
            var option = go.Option();
            
            // Member type
            if ( option.Index == state.MemberTypeIndex )
            {
                _memberType = state.MemberTypes[option.CurrentListOptionIndex];
                return;
            }
            
            // Connection type
            if ( option.Index == state.ConnectionTypeIndex )
            {
                _connectionType = state.ConnectionTypes[option.CurrentListOptionIndex];
                return;
            }
            
            // Axis Adjuster
            if ( option.Index == state.AxisAdjusterIndex )
            {
                _axisAdjuster = PromptForAxisAdjuster();
                return;
            }
            
            // Reverse
            if (option.Index == state.ReverseOptionIndex)
            {
                // Reads the toggle after Rhino has already flipped it in response to the click.
                _reverse = state.ReverseToggle.CurrentValue;
            }
        }
        
        /// <summary>
        /// Returns a new SetLength or SetOverlap, the existing adjuster if the type prompt ends
        /// without an option pick, or null for "None" or when the value prompt is cancelled.
        /// </summary>
        private StudExtendableAxisAdjuster PromptForAxisAdjuster()
        {
            var getAdjusterType = new GetOption();
            getAdjusterType.SetCommandPrompt("Axis Adjuster Type");
        
            int setRibLengthIndex = getAdjusterType.AddOption("SetLength");
            int setRibOverlapIndex = getAdjusterType.AddOption("SetOverlap");
            // The index of "None" is not stored; choosing it falls through to the final return
            // null.
            getAdjusterType.AddOption("None");
    
            var getResult = getAdjusterType.Get();
            
            if ( getResult != GetResult.Option )
                return _axisAdjuster;

            int index = getAdjusterType.Option().Index;

            if ( index == setRibLengthIndex )
            {
                var getSetRibLength = new GetOption();
                getSetRibLength.SetCommandPrompt("Set Rib Length Axis Adjuster");
                
                // The default is always 48.0, not the previously chosen length.
                var setLength = new OptionDouble(48.0);
                getSetRibLength.AddOptionDouble("Length", ref setLength, "Rib Length");
                
                // Any result other than Cancel accepts the current value, including clicking the
                // Length option, which sets the value and returns Option.
                if ( getSetRibLength.Get() != GetResult.Cancel )
                {
                    return new SetLength( setLength.CurrentValue );
                }
                
                // Cancelling the value prompt clears the adjuster instead of keeping the previous
                // one.
                return null;
            }
            
            if ( index == setRibOverlapIndex )
            {
                var getSetRibOverlap = new GetOption();
                getSetRibOverlap.SetCommandPrompt("Set Overlap Length Axis Adjuster");
                var setOverlap = new OptionDouble( 12.0 );
                getSetRibOverlap.AddOptionDouble( "Overlap", ref setOverlap, "Rib Overlap" );
                
                if ( getSetRibOverlap.Get() != GetResult.Cancel )
                {
                    return new SetOverlap( setOverlap.CurrentValue );
                }
                
                return null;
            }

            return null;
        }

        /// <summary>
        /// Tests each picked object as a point, then a curve, then a surface; the first match wins.
        /// Curves whose conversion throws are skipped silently, and surfaces are used only when
        /// TryGetPlane finds them planar. Returns true only if at least one intersector was
        /// produced.
        /// </summary>
        private bool TryCreateIntersectors(GetObject go, out List<IMemberIntersector> intersectors)
        {
            intersectors = new List<IMemberIntersector>();
            foreach ( var ref_obj in go.Objects() )
            {
                if ( ref_obj.Point() is { } point )
                {
                    intersectors.Add(new PointMemberIntersector(point.Location.ToStudioPoint3d()));
                    continue;
                }
                
                if ( ref_obj.Curve() is { } curve )
                {
                    try
                    {
                        intersectors.Add(new CurveMemberIntersector(curve.ToStudioCurve()));
                    }
                    catch
                    {
                        // ignore
                    }

                    continue;
                }
                
                if ( ref_obj.Surface() is { } surface )
                {
                    if ( surface.TryGetPlane( out var plane ) )
                    {
                        intersectors.Add(new PlaneMemberIntersector( plane.ToStudioPlane() ));
                    }
                }
            }
            
            return intersectors.Count > 0;
        }
        
        private ICommand CreateCompositeCommand(List<Member> members, List<IMemberIntersector> intersectors)
        {
            // Builds one setup per intersector, each taking the current option fields plus a
            // TrueCondition<Member>.
            var extendableDetailSetups = intersectors.Select( i => new ExtendableDetailSetup( _connectionType,
                                                                                              _memberType,
                                                                                              i,
                                                                                              new TrueCondition<Member>(),
                                                                                              _axisAdjuster,
                                                                                              _reverse ) ).ToList();
            
            // Distinct runs on the Structure objects, so selecting several members of one
            // structure still yields one command for it. All these commands share the same setups
            // list.
            var commands = members.Select( m => m.Structure ).Distinct().Select( s=> s.Id ).Select(id=> (ICommand)new RenraNex.Commands.Structures.AddExtensionDetail( id, extendableDetailSetups)  ).ToList();
            return new CompositeCommand( commands );
        }

        private string GetAxisAdjusterName()
        {
            // For example, SetOverlap with Overlap 12 gives "SetOverlap12", and a null adjuster
            // gives "None".
            return _axisAdjuster switch
            {
                SetLength setRibLength => $"SetLength{setRibLength.Length}",
                SetOverlap setRibOverlap => $"SetOverlap{setRibOverlap.Overlap}",
                _ => "None"
            };
        }
        
        private string RemoveSpecialCharacters( string input )
        {
            // Keeps only letters and digits, so "R-400 (B)" becomes "R400B".
            return new string( input.Where( char.IsLetterOrDigit ).ToArray() );
        }
    }
}
