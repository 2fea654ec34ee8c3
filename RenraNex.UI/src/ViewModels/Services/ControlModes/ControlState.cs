namespace RenraNex.UI.ViewModels.Services.ControlModes
{
    /// <summary>
    /// New states start visible and unselected.
    /// </summary>
    public class ControlState
    {
        /// <summary>
        /// A generic state usable by any handler to determine if the object should be drawn as selected.
        /// </summary>
        public bool Selected { get; set; } = false;

        /// <summary>
        /// Determines if the object should be drawn as visible or not.
        /// </summary>
        public bool Visible { get; set; } = true;
    }
}
