using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Conditions.MemberConnection;
using MemberConnection = RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Utility;

namespace RenraNex.Systems.HSS.ConnectionTypes.HssStudInPlane
{
    /// <summary>
    /// Axis adjuster for HSS connecting to a stud connection.
    /// </summary>
    public class HssStudInPlaneAxisAdjuster : AxisAdjuster, IHssStudInPlaneAxisAdjuster
    {
        /// <summary>
        /// Members keep their length at this connection, because GetExtension does nothing. The
        /// clearance is applied by the location adjustment before this is called.
        /// </summary>
        public override ICondition<MemberConnection.MemberConnectionPair> Condition { get; set; } = new MemberConnection.IsTerminal();
        /// <summary>
        /// How far to extend out the connection away from both parts.
        /// </summary>
        public double PerpendicularClearance { get; set; } = 1.0 / 16;

        /// <summary>
        /// Controls whether this condition is met.
        /// </summary>
        /// <remarks>
        /// The default value of 0.01 is fine for typical downsampled (4096) models.
        /// If the model is not downsampled or if straightening is disabled, this value
        /// might need to be lowered.
        /// </remarks>
        public double AngularTolerance { get; set; } = 0.01;

        /// <summary>
        /// Constructs an instance of <see cref="HssStudInPlaneAxisAdjuster"/>.
        /// </summary>
        public HssStudInPlaneAxisAdjuster()
        {
        }

        /// <summary>
        /// Constructs a <see cref="HssStudInPlaneAxisAdjuster"/> with the specified parameters.
        /// </summary>
        /// <param name="perpendicularClearance">
        /// How far to extend out the connection away from both parts.
        /// </param>
        /// <param name="angularTolerance">
        /// Controls whether this condition is met. (Not serialized).
        /// </param>
        public HssStudInPlaneAxisAdjuster(double perpendicularClearance, double angularTolerance)
        {
            PerpendicularClearance = perpendicularClearance;
            AngularTolerance = angularTolerance;
        }

        #region Methods

        public override void GetExtension(Member member, Connection connection, ref double startExtension, ref double endExtension)
        {
            // do nothing; perpendicular clearance is controlled by location 
            //  adjustment which is applied before the call to this.
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            // Only the clearance is a length, so AngularTolerance is deliberately left unscaled.
            PerpendicularClearance *= factor;

            base.Scale(factor);
        }

        #endregion
    }
}
