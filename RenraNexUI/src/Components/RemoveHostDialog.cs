/*
 * Shows a modal warning before a region is turned into a standard structure and reports the user's
 * choice as a bool. Proceed sets Result true, Cancel sets it false, and both close the dialog.
 */
using System;

using Eto.Drawing;
using Eto.Forms;

namespace RenraNexUI.Components
{
    /// <summary>
    /// Represents a dialog which warns user of remove host link behavior.
    /// </summary>
    public class RemoveHostDialog : Dialog<bool>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public RemoveHostDialog()
        {
            this.Title = "Convert Region To Structure";
            var height = 155;
            var width = 300;

            // The fixed 300 by 155 size is reused below to centre the window.
            var layout = new DynamicLayout() { Height = height, Width = width };
            layout.Spacing = new Size(5, 5);
            layout.Padding = 5;

            var btnProceed = new Button() { Text = "Proceed" };
            var btnCancel = new Button() { Text = "Cancel" };


            btnProceed.Click += ProceedButton_Click;
            btnCancel.Click += CancelButton_Click;


            layout.Rows.Add(new Label()
            {
                Text = "Executing this operation will cause a previously generated region to become a " +
                    "standard structure. If the region was created by selecting the face or boundary of " +
                    "another element, the stud members will no longer be linked/hosted on the original element." +
                    "\n\nWould you like to proceed anyway?",
                Wrap = WrapMode.Word
            });

            // The nested vertical and horizontal sections place the two buttons side by side, each
            // stretched equally.
            layout.BeginVertical(padding: 5, spacing: new Size(5, 5));
            layout.BeginHorizontal();

            layout.Add(btnProceed, true);
            layout.Add(btnCancel, true);
            layout.EndHorizontal();
            layout.EndVertical();
            layout.Rows.Add(new Panel() { Height = 10 });

            Content = layout;
            // Centres the dialog on the primary screen. On 1920 by 1080, X = 960 - 150 = 810 and Y
            // = 540 - 77.5 = 462.5, which Math.Round's default banker's rounding turns into 462.
            Location = new Point((int)Math.Round((Screen.PrimaryScreen.Bounds.Width / 2) - (width / 2f)),
            (int)Math.Round((Screen.PrimaryScreen.Bounds.Height / 2) - (height / 2f)));
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Result = false;
            this.Close();
        }

        private void ProceedButton_Click(object sender, EventArgs e)
        {
            Result = true;
            this.Close();
        }
    }
}
