using STUDIO.Core.Utility;

namespace RenraNex.Connections
{
    /// <summary>
    /// Holds the parameter on a member's axis where the connection sits. The axis parameter is not
    /// normalised to the range 0 to 1.
    /// </summary>
    public class ConnectionMemberData
    {
        /// <summary>
        /// The parameter along the member's axis where the connection occurs.
        /// </summary>
        public double Parameter { get; set; }

        public ConnectionMemberData(double parameter)
        {
            this.Parameter = parameter;
        }

        public ConnectionMemberData Duplicate()
        {
            return new ConnectionMemberData(this.Parameter);
        }
    }
}
