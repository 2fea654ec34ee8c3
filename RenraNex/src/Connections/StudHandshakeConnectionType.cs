/*
 * Defines a stud-to-stud handshake connection between two members. It computes punch operations
 * for each member, decides whether and by how much an axis end is adjusted at the joint, limits
 * the allowed member types and normals, and rejects unsuitable pairs. ComputeMemberOperations
 * branches on whether the connection has a planar normal. Non-planar pairs get two web punches
 * just inside the ends of their axis overlap. Planar pairs get web or center punches placed from
 * the member widths and the crossing angle, plus lip cuts on the coped, lower-priority member;
 * GetAxisAdjustment reuses that angle geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Operations.StudOperations;
using RenraNex.Utility;

namespace RenraNex.Connections {
    /// <summary>
    /// The JsonDerivedType discriminator lets System.Text.Json write and read this class through a
    /// value typed as ConnectionType.
    /// </summary>
    [Serializable]
    [JsonDerivedType( typeof( StudHandshakeConnectionType ), "RenraNex.Connections.StudHandshakeConnectionType" )]
    public class StudHandshakeConnectionType : ConnectionType {
        public override string Name { get; set; } = "Stud Handshake Connection";
        /// <summary>
        /// Passed as the slop argument to GetOperationLocationsForRange when lip cuts are laid out
        /// over the cope range.
        /// </summary>
        public double LipCutSlop { get; set; } = 0.25;
        /// <summary>
        /// Operation name looked up with StudMachine.GetOperation to find the center punch in the
        /// planar branch.
        /// </summary>
        public string CenterPunchType { get; set; } = "Bolt";
        /// <summary>
        /// Preferred offset-web punch name; when no punch has this name, the first offset-web punch
        /// on the machine is used instead.
        /// </summary>
        public string OffsetPunchType { get; set; } = "Web";
        /// <summary>
        /// Builds a new set on each access, holding only StudMemberType.
        /// </summary>
        protected override HashSet<Type> ValidMemberTypeTypes => new HashSet<Type>() { typeof( StudMemberType ) };
        /// <summary>
        /// When true, the planar branch adds an outer pair of web punches at ol ± (hA2 + hA1).
        /// </summary>
        public bool IncludeSecondaryHoles { get; set; } = false;
        /// <summary>
        /// When false, CanConnect rejects pairs whose normals are not opposite, and
        /// GetValidNormalsFor removes the other member's normal from the choices.
        /// </summary>
        public bool AllowCopedHandshakes { get; set; } = false;

        [JsonConstructor]
        public StudHandshakeConnectionType() {

        }

        /// <summary>
        /// Orders two members by Priority and breaks ties with hash codes; because the tie uses
        /// &gt;=, equal hash codes make both members "higher", so neither gets lip cuts.
        /// </summary>
        private bool IsHigherPriority( Member member, Member otherMember ) {
            var isHigher = member.Priority > otherMember.Priority;
            if( member.Priority == otherMember.Priority ) {
                isHigher = member.GetHashCode() >= otherMember.GetHashCode();
            }
            return isHigher;
        }

        /// <summary>
        /// A null normal on either member is treated as not coped.
        /// </summary>
        private bool IsCoped( Member member, Member otherMember ) {
            // Dot product greater than zero indicates coped
            if( member.Normal == null || otherMember.Normal == null ) { return false; }
            var dot = member.Normal.Dot( otherMember.Normal );
            return dot > 0;
        }

        /// <summary>
        /// Fills the result for members[0] and members[1] only; in each branch, a member whose
        /// machine offers no matching punch still gets an entry, with an empty list.
        /// </summary>
        public override Dictionary<Member, List<IOperation>> ComputeMemberOperations( Connection connection ) {
            var memberOperations = new Dictionary<Member, List<IOperation>>();
            var members = connection.Members;
            var count = 2;

            // Compute the angle between the analytical axes at the intersection
            Triple i = connection.IntersectionPoint;
            // Example of the fold below: a raw angle of -2.5 rad becomes min(2.5, π - 2.5) ≈ 0.64
            // rad.
            double angle = members[ 0 ].AnalyticalAxis.DirectionAtPoint( i ).AngleWith( members[ 1 ].AnalyticalAxis.DirectionAtPoint( i ), doSigned: true );
            // With doSigned the raw angle may be negative, so its magnitude is folded into
            // 0..PI/2.
            angle = Math.Min( Math.Abs( angle ), Math.PI - Math.Abs( angle ) ); // Compute acute angle

            // A null planar normal selects the non-planar branch; any non-null normal uses the
            // width and angle placement.
            if( connection.GetPlanarConnectionNormal() == null ) {

                /* ------------------------------ Non-Planar Members ------------------------------ */

                var a1 = members[ 0 ].Axis;
                var a2 = members[ 1 ].Axis;

                // Compute two web penetrations
                Domain d1 = new Domain( 0, 1 );
                // Projects a2's endpoints onto a1's parameter range; intersecting with 0..1 keeps
                // only the part of a1 that a2 overlaps.
                Domain d2 = new Domain( a1.ParameterAtPoint( a2.Start ), a1.ParameterAtPoint( a2.End ) );
                Domain intersection = Domain.Intersection( d1, d2 );
                var startPoint = a1.PointAtParameter( intersection.Start );
                var endPoint = a1.PointAtParameter( intersection.End );
                // Moves both ends of the overlap inward by 0.5 along a1; for an overlap running 0
                // to 4 along a1, the punches land at 0.5 and 3.5.
                var offsetToMakeTwoPenetrations = ( endPoint - startPoint ).Normalized() * 0.5;
                var reverseOffsetToMakeTwoPenetrations = offsetToMakeTwoPenetrations.Reverse();
                var p1 = startPoint + offsetToMakeTwoPenetrations;
                var p2 = endPoint + reverseOffsetToMakeTwoPenetrations;

                for( int index = 0; index < count; index++ ) {
                    Member m1 = members[ index ];

                    // Compute location on axis and adjust for distance from center
                    var hasWeb = m1.MemberType as StudMemberType;
                    // This assumes every member type is a StudMemberType. Without a StudMachine
                    // no web punches are added, as in the planar branch.
                    var webPunch = hasWeb.StudMachine?.Operations.Where( op => op is IOffsetWebHolesPunch ).FirstOrDefault();

                    List<IOperation> ops = new List<IOperation>();

                    // Turns the parameter into a distance from the axis start by scaling with the
                    // length, which matches the 0..1 domain used above.
                    double o1 = ( m1.Axis.ParameterAtPoint( p1 )) * m1.Axis.Length;
                    if( webPunch != null ) { ops.Add( new StudOperation( webPunch, o1 ) ); }

                    double o2 = ( m1.Axis.ParameterAtPoint( p2 )) * m1.Axis.Length;
                    if( webPunch != null ) { ops.Add( new StudOperation( webPunch, o2 ) ); }
                    memberOperations[ m1 ] = ops;
                }
            } else {

                /* ------------------------------ Planar Members ------------------------------ */

                for( int index = 0; index < count; index++ ) {
                    Member member = members[ index ];
                    // With count 2, the other member is members[1] for index 0 and members[0] for
                    // index 1.
                    Member otherMember = members[ ( index + 1 ) % count ];

                    // Compute half width of member depth
                    var memberType = member.MemberType as StudMemberType;
                    var W1 = memberType.Width;
                    var memberType2 = otherMember.MemberType as StudMemberType;
                    var W2 = memberType2.Width;

                    // Locate web punches for offset distance
                    List<IOffsetWebHolesPunch> punches = new List<IOffsetWebHolesPunch>();
                    if (memberType.StudMachine != null) {
                        punches.AddRange(memberType.StudMachine.Operations.Where(op => op is IOffsetWebHolesPunch).Select(op => (IOffsetWebHolesPunch)op));
                    }
                    var webPunch = punches.FirstOrDefault();
                    // A punch named OffsetPunchType takes precedence over the first offset-web
                    // punch found.
                    var offsetPunches = punches.Where( op => op.Name == OffsetPunchType );
                    if( offsetPunches.Any() ) { webPunch = offsetPunches.First(); }
                    // A1 is the distance from the web edge to the outermost punch offset; without
                    // a punch it falls back to a quarter width. Example: W1 = 6 and a largest
                    // offset of 1.5 give A1 = 1.5.
                    var A1 = webPunch == null ? W1 / 4 : W1 / 2 - webPunch.Offsets.Max();

                    // Compute offset distance from where axis lies
                    List<IOffsetWebHolesPunch> punches2 = new List<IOffsetWebHolesPunch>();
                    if (memberType2.StudMachine != null) {
                        punches2.AddRange(memberType2.StudMachine.Operations.Where(op => op is IOffsetWebHolesPunch).Select(op => (IOffsetWebHolesPunch)op));
                    }
                    var webPunch2 = punches2.FirstOrDefault();
                    var offsetPunches2 = punches2.Where( op => op.Name == OffsetPunchType );
                    if( offsetPunches2.Any() ) { webPunch2 = offsetPunches2.First(); }
                    var A2 = webPunch2 == null ? W2 / 4 : W2 / 2 - webPunch2.Offsets.Max();

                    // Center punch
                    var centerPunch = memberType.StudMachine?.GetOperation( CenterPunchType );

                    // Lip cut punch
                    var lipCutPunch = memberType.StudMachine?.GetOperation( "LipCut" ) as LipCutPunch;

                    // These terms project half-widths across the crossing angle. At 90°, sin is 1
                    // and tan is very large, so hA1 and hW1 are about 0. With W2 = 6 and A2 = 1.5,
                    // hA2 = 1.5.
                    var hA2 = ( W2 / 2 - A2 ) / Math.Sin( angle );
                    var hA1 = ( W1 / 2 - A1 ) / Math.Tan( angle );
                    var hW2 = W2 / 2 / Math.Sin( angle );
                    var hW1 = W1 / 2 / Math.Tan( angle );

                    // Locate punch on axis and add to list of operations
                    double ol = ( member.Axis.ParameterAtPoint( i ) ) * member.Axis.Length;
                    List<IOperation> operations = new List<IOperation>();

                    if( webPunch != null || centerPunch != null ) {
                        //Offset web punch
                        if( webPunch == null ) {
                            operations.Add( new StudOperation( centerPunch, ol ) );
                        } else {
                            //Center punch for 3 punch
                            bool shouldCenterPunch = false;
                            // A three-hole web punch gets an extra center punch only when its
                            // outside and center hole radii are equal.
                            if(webPunch is WebThreePunch web3) {
                                shouldCenterPunch = web3.OutsideHoleRadius == web3.CenterHoleRadius;
                            }
                            if( shouldCenterPunch && centerPunch != null ) {
                                operations.Add( new StudOperation( centerPunch, ol ) );
                            }
                            // The main pair sits symmetrically about ol at ±(hA2 - hA1); in the
                            // 90° example above they land at ol ± 1.5.
                            operations.Add( new StudOperation(webPunch, ol + hA2 - hA1));
                            operations.Add( new StudOperation( webPunch, ol - hA2 + hA1 ) );
                            if( IncludeSecondaryHoles ) {
                                operations.Add( new StudOperation( webPunch, ol + hA2 + hA1 ) );
                                operations.Add( new StudOperation( webPunch, ol - hA2 - hA1 ) );
                            }
                        }
                    }

                    //Lip cut punch
                    if( lipCutPunch != null && IsCoped( member, otherMember ) && !IsHigherPriority( member, otherMember ) ) {
                        //Compute length of cope
                        var copeLength = hW2 + hW1;

                        //Compute range for punches
                        var mainDomain = new Domain( ol - copeLength, ol + copeLength );
                        var axisDomain = new Domain( 0.0, member.Axis.Length );
                        // Clamps the cope range to the member's axis, so cuts near an end do not
                        // run past 0 or the axis length.
                        var punchesDomain = Domain.Intersection( mainDomain, axisDomain );

                        //Add lip cut punches
                        var start = punchesDomain.Start;
                        var end = punchesDomain.End;
                        var slop = LipCutSlop;
                        var length = lipCutPunch.Length;
                        // The helper returns the cut positions for the clamped range from the
                        // slop, the punch length and the 0.2 argument passed here.
                        var locations = RenraNex.Utility.Utility.GetOperationLocationsForRange( start, end, slop, length, 0.2 );
                        foreach( var pos in locations ) {
                            operations.Add( new StudOperation( lipCutPunch, pos ) );
                        }
                    }

                    //Set operations for member
                    memberOperations[ member ] = operations;
                }
            }
            return memberOperations;
        }

        /// <summary>
        /// Returns true only when the chosen end of the analytical axis lies within
        /// IntersectionTolerance of an intersection with the other member's analytical axis; if
        /// there are no intersections, it returns false.
        /// </summary>
        public override bool ShouldAdjustAxisPoint( Connection connection, Member member, bool startPoint ) {

            var actualPoint = startPoint ? member.AnalyticalAxis.Start : member.AnalyticalAxis.End;
            var otherMember = connection.GetOtherMember( member );
            var intersectionPoints = member.AnalyticalAxis.IntersectWith( otherMember.AnalyticalAxis );
            foreach( var point in intersectionPoints ) {
                if( actualPoint.DistanceTo( point ) <= connection.IntersectionTolerance ) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gives the axis adjustment for a member end as hW2 - hW1 from the planar punch geometry.
        /// Example: W1 = W2 = 6 at 45° gives 3/0.707 - 3/1 ≈ 1.243.
        /// </summary>
        public override double GetAxisAdjustment( Connection connection, Member member, bool startPoint ) {
            var otherMember = connection.GetOtherMember( member );
            var memberType1 = member.MemberType as StudMemberType;
            var memberType2 = otherMember.MemberType as StudMemberType;

            double angle = member.AnalyticalAxis.DirectionAtPoint( connection.IntersectionPoint )
              .AngleWith( otherMember.AnalyticalAxis.DirectionAtPoint( connection.IntersectionPoint ), doSigned: true );
            angle = Math.Min( Math.Abs( angle ), Math.PI - Math.Abs( angle ) ); // Compute acute angle

            var width1 = memberType1.Width;
            var width2 = memberType2.Width;

            // After the fold the angle lies in 0..π/2, so this test passes only for an angle of
            // exactly 0. That case returns 0 before the division by sin or tan.
            if( angle % Math.PI == 0 ) {
                return 0;
            }

            // At exactly π/2, tan is unusable, so the cope term is just half the other member's
            // width.
            if( angle % ( Math.PI / 2 ) == 0 ) {
                return width2 / 2;
            }
            return width2 / 2 / Math.Sin( angle ) - width1 / 2 / Math.Tan( angle );
        }

        public override List<IMemberType> GetValidMemberTypesFor( Connection connection, Member member ) {
            // The connection and member are not consulted; any member type in the structure that
            // passes IsValidConnectionTypeFor is returned.
            return member.Structure.MemberTypes.Where( mt => IsValidConnectionTypeFor( mt ) ).ToList();
        }

        public override List<Triple> GetValidNormalsFor( Connection connection, Member member ) {

            var otherMember = connection.GetOtherMember( member );

            // The result is compared with 180 below, so this angle is treated as degrees, unlike
            // the radian angles used elsewhere.
            var normalsDiff = member.Axis.DirectionAtParameter( 0.5 ).AngleWith( otherMember.Axis.DirectionAtParameter( 0.5 ), false );
            // When the axes are parallel or antiparallel within tolerance, the only choice is to
            // face opposite the other member, or null if it has no normal.
            if( Math.Abs( 180 - normalsDiff ) < connection.PlanarityTolerance || normalsDiff < connection.PlanarityTolerance ) {

                if( otherMember.Normal != null ) {
                    return new List<Triple> { otherMember.Normal.Reverse() };
                }
                return null;
            }
            // Allowable normals are normal to the connection. Non-planar members have no planar
            // normal, so, as above, no restriction can be given.
            var connectionNormal = connection.GetPlanarConnectionNormal()?.Normalized();
            if( connectionNormal == null ) { return null; }
            var validNormals = new List<Triple>() { connectionNormal, connectionNormal.Reverse() };
            // Remove the other member's normal if coping is not allowed and the other member has a valid normal
            if( !AllowCopedHandshakes && otherMember.Normal != null ) {
                // Relies on Triple equality to find the entry. If a match is removed, only the
                // opposite-facing normal is left.
                validNormals.Remove( connection.GetOtherMember( member ).Normal ); // No cope
            }
            return validNormals;
        }

        /// <summary>
        /// Checks the pair in order: the base rules, each member normal against the plane of the
        /// pair, non-parallel axes, and, when coping is off, opposite normals.
        /// </summary>
        public override bool CanConnect( IEnumerable<Member> members, double distanceTolerance, double planarityTolerance ) {
            if( !base.CanConnect( members, distanceTolerance, planarityTolerance ) ) {
                return false;
            }

            var member1 = members.ElementAt( 0 );
            var member2 = members.ElementAt( 1 );
            //Check if members are planar
            foreach( var member in members ) {
                if( member.Normal != null ) {
                    // Taking Math.Min(diff, 180 - diff) below accepts a normal in either
                    // orientation. Example: diff 178 with tolerance 5 gives 2, which passes.
                    var computedNormal = Connection.GetPlanarConnectionNormal( member1, member2 );
                    if( computedNormal != null ) {
                        var diff = computedNormal.AngleWith( member.Normal, false );
                        if( Math.Min( diff, 180 - diff ) > planarityTolerance ) {
                            return false;
                        }
                    }
                }
            }

            // Parallel members have no crossing angle to place punches from, so they cannot form a
            // handshake.
            if( AreParallel( member1, member2, planarityTolerance ) ) {
                return false;
            }

            if( member1.Normal != null && member2.Normal != null && !AllowCopedHandshakes &&
              Math.Abs( member1.Normal.AngleWith( member2.Normal, false ) - 180 ) > planarityTolerance ) {
                return false;
            }

            return true;
        }

        public override void Scale(double factor){
        }
    }
}
