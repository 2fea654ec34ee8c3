using System.Drawing;

namespace RenraNex.Stud.ConnectionTypes.Shared
{
    /// <summary>
    /// Named display colours of connection details.
    /// </summary>
    public static class KnownColors
    {
        public static Color DarkGreen => Color.DarkGreen;
    }
}
