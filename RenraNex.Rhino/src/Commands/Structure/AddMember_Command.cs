/*
 * Asks for one existing member, then a start point and an end point, and builds an AddMembers
 * command. That command adds a straight member between the two points to the structure the picked
 * member belongs to. The picked member serves only to identify that structure. Cancelling either
 * point prompt, or entering two coincident points, produces no command.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Rhino.Data;
using RenraNex.Structures;
using STUDIO.RhinoCommon.Extensions;
using System.Collections.Generic;
using GeometryConversions = STUDIO.RhinoCommon.Extensions.GeometryConversions;
using Line = STUDIO.Core.Geometry.Line;

namespace RenraNex.Rhino.Commands.Structure
{
    /// <summary>
    /// Command to add a member to a structure in Rhino.
    /// </summary>
    public class AddMember_Command : RenraNexRhinoCommand
    {
        /// <summary>
        /// Gets the singleton instance of this command.
        /// </summary>
        public static AddMember_Command Instance { get; private set; }
        
        public AddMember_Command()
        {
            Instance = this;
        }

        /// <inheritdoc />
        public override string EnglishName => "SFAddMember";
        
        /// <inheritdoc />
        protected override Result CreateCommand( RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;
            
            // Get the renranex object bindings
            string promptText = "Select a member of the structure to add to";
            // Exactly one member is required (minimum 1, maximum 1), so bindings[0] exists once
            // the result is Success.
            var result = new GetMemberObject().GetRenraNexObjects( promptText, 1, 1, out var bindings );

            if (result != Result.Success)
                return result;
            
            // Get the renranex object and deselect it.
            RhinoControlBinding<Members.Member, CurveObject, MemberData> control = bindings[0];
            control.ControlObject.Select( false );
            var existingMember = control.RenraNexObject;
            
            // Get member start
            var start = new Point3d();
            using ( var getPoint = new GetPoint() )
            {
                getPoint.SetCommandPrompt( "Start of member" );
                getPoint.Get();

                // On Escape or any non-success result, that result is returned and command stays
                // null.
                if ( getPoint.CommandResult() != Result.Success )
                    return getPoint.CommandResult();
                
                start = getPoint.Point();
            }
            
            // Get member end
            var end = new Point3d();
            using ( var getPoint = new GetPoint() )
            {
                getPoint.PermitOrthoSnap( true );
                getPoint.SetCommandPrompt( "End of member" );
                // Anchors the end prompt at the start point and draws a rubber-band line from it;
                // ortho snapping is allowed.
                getPoint.SetBasePoint( start, false );
                getPoint.DrawLineFromPoint( start, true );
                
                var getResult = getPoint.Get();
                
                if ( getPoint.CommandResult() != Result.Success )
                    return getPoint.CommandResult();
                
                // If Get succeeds without returning a point, end stays at the default Point3d
                // (0,0,0).
                if ( getResult == GetResult.Point )
                    end = getPoint.Point();
            }

            var vector = end - start;
            
            // Rejects a zero-length member by returning Nothing with no command.
            if ( vector.IsTiny() )
                return Result.Nothing;

            // Create the member
            var structure = existingMember.Structure;
            // The new member is built from the two picked points converted to STUDIO geometry and
            // is added to the structure by its Id.
            var member = new Members.Member(new Line(start.ToStudioPoint3d(), end.ToStudioPoint3d()));
            
            // Generate the command
            command = new AddMembers(structure.Id, new List<Members.Member>{ member });
            
            return Result.Success;
        }
    }
}
