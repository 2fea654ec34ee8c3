/*
 * Modal confirmation that returns a bool. It warns that converting a region into a structure
 * unlinks stud members from the element the region was hosted on. Proceed sets Result to true and
 * Cancel sets it to false, each before closing.
 */
using Eto.Drawing;
using Eto.Forms;
using System;

namespace RenraNex.UI.Components
{
    public class RemoveHostDialog : Dialog<bool>
    {
        public RemoveHostDialog()
        {
            Title = "Convert Region To Structure";
            int hdHeight = 155;
            int hdWidth = 300;
            DynamicLayout rhdLayout = new DynamicLayout()
            {
                Height = hdHeight,
                Width = hdWidth,
                Spacing = new Size(5, 5),
                Padding = 5
            };
            Button proceedButton = new Button { Text = "Proceed" };
            Button cancelButton = new Button { Text = "Cancel" };

            proceedButton.Click += ProceedButton_Click;
            cancelButton.Click += CancelButton_Click;

            rhdLayout.Rows.Add(new Label
            {
                Text = "Executing this operation will cause a previously generated region to become a standard structure. " +
                "If the region was created by selecting the face or boundary of another element, the stud members " +
                "will no longer be linked/hosted on the original element.\n\n" +
                "Would you like to proceed anyway?",
                Wrap = WrapMode.Word
            });
            // The nested vertical and horizontal sections place the two buttons side by side, each
            // scaled to share the row's width.
            rhdLayout.BeginVertical(padding: 5, spacing: new Size(5, 5));
            rhdLayout.BeginHorizontal();
            rhdLayout.Add(proceedButton, true);
            rhdLayout.Add(cancelButton, true);
            rhdLayout.EndHorizontal();
            rhdLayout.EndVertical();
            //Adding a small buffer for the height to make it look better
            rhdLayout.Rows.Add(new Panel { Height = 10 });


            Content = rhdLayout;
            // The halves of the dialog size use integer division, so 155 / 2 is 77. On a 1920 by
            // 1080 screen X = 960 - 150 = 810 and Y = 540 - 77 = 463.
            Location = new Point((int)Math.Round(Screen.PrimaryScreen.Bounds.Width / 2f - hdWidth / 2),
                    (int)Math.Round(Screen.PrimaryScreen.Bounds.Height / 2f - hdHeight / 2));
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
