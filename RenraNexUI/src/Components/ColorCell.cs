/*
 * Shows each row's object colour as a small button and turns a colour picked in a dialog into a
 * modify-colour command run by the command manager. The cell owns one dialog and one set of
 * current-row fields, shared by every row it configures. Each button's focus handler copies its
 * own row back into those fields, so an edit goes to the row whose button last took focus. A focus
 * toggle opens the dialog when that button loses focus, and the Xceed WPF dialog is hidden rather
 * than closed so it can be reopened.
 */
using System;
using System.ComponentModel;
using Eto.Forms;
using RenraNex.Commands;
using RenraNex.Logging;
using RenraNexUI.ViewModels;
using Eto.Drawing;
using Eto.Wpf;
using Eto.Wpf.Forms;
using Panel = Eto.Forms.Panel;

namespace RenraNexUI.Components
{
    /// <summary>
    /// A grid cell that shows an object's colour as a small button and opens a colour dialog to
    /// change it through the command manager. One dialog and one current object are held per cell
    /// instance, so the row whose button last took focus is the one edited.
    /// </summary>
    public class ColorCell : CustomCell
    {
        private int columnNumber { get; set; }
        private Button colorButton { get; set; }
        /// <summary>
        /// Target of the next colour change. Each configured row that holds a RenraNexObject sets
        /// it, and so does each button focus, which sets it to null for rows without one.
        /// </summary>
        RenraNex.Projects.RenraNexObject renraNexObject { get; set; }
        /// <summary>
        /// Colour of the current row; the closing handler compares the dialog's colour with it to
        /// tell whether the user picked something new.
        /// </summary>
        private Eto.Drawing.Color color { get; set; }
        private ColorDialog colorDialog { get; set; } = new ColorDialog();
        BaseViewModel viewModel { get; set; }
        bool holdFocus { get; set; } = false;

        public ColorCell(BaseViewModel vm, int column)
        {
            viewModel = vm;
            columnNumber = column;
        }

        protected override Control OnCreateCell(CellEventArgs args)
        {
            
            Eto.Platform p = Eto.Platform.Get(Eto.Platform.Instance.GetType().AssemblyQualifiedName);

            using (p.Context)
            {
                // Each created cell control replaces this field, so the cell keeps the most
                // recently created dialog.
                colorDialog = new ColorDialog();

                // Only the Xceed WPF dialog gets the closing hook and a centred start position;
                // other platform dialogs skip this block.
                if (colorDialog.ControlObject.GetType().FullName == "Eto.Wpf.Forms.XceedColorDialog")
                {
                    if (colorDialog.ControlObject is XceedColorDialog xceedDialog)
                    {
                        xceedDialog.Closing += ColorDialog_Closing;
                        xceedDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    }

                    
                }
                
            }
            colorDialog.ColorChanged += ColorDialog_ColorChanged;
            
            
            return new Panel();
            
        }

        protected override void OnConfigureCell(CellEventArgs args, Control control)
        {
            if (control is Panel panel && args.Item is TreeGridItem treeGridItem)
            {
                var model = treeGridItem.GetValue(this.columnNumber);
                if (model is RenraNex.Projects.RenraNexObject sfo)
                {
                    renraNexObject = sfo;
                    color = DrawingToEtoColor(sfo.Color);
                }
                else
                {
                    // Rows without a RenraNexObject show transparent; renraNexObject keeps
                    // whatever row was configured before.
                    color = Colors.Transparent;
                }
                colorDialog.Color = color;

                colorButton = new Button
                {
                    BackgroundColor = color,
                    Cursor = Cursors.Pointer,
                    Width = 15
                };

                
                // These per-row copies are captured by the lambda below because every row
                // configured after this one overwrites the shared fields. Without them, focusing
                // an earlier button would edit the last configured row.
                var rowButton = colorButton;
                var rowObject = model as RenraNex.Projects.RenraNexObject;
                var rowColor = color;
                // Subscribed before ColorButton_GotFocus, so this row's object and colour are in
                // the shared fields before the focus toggle can lead to the dialog opening.
                colorButton.GotFocus += (s, e) =>
                {
                    colorButton = rowButton;
                    renraNexObject = rowObject;
                    color = rowColor;
                    colorDialog.Color = rowColor;
                };
                colorButton.GotFocus += ColorButton_GotFocus;
                colorButton.LostFocus += ColorButton_LostFocus;

                panel.Content = colorButton;
            }

            base.OnConfigureCell(args, control);
        }

        private void ColorDialog_Closing(object? sender, CancelEventArgs e)
        {
            
            // Compares the closing dialog's WPF colour with the row colour. A different pick is
            // applied as a command; an unchanged one is not.
            if ((colorDialog.ControlObject as XceedColorDialog).Color != color.ToWpf())
            {
                ColorDialog_ColorChanged(sender, e);
            }

            // The close is cancelled and the window hidden instead, so the one dialog held by the
            // cell can be shown again for later edits.
            e.Cancel = true;
            (colorDialog.ControlObject as XceedColorDialog).Visibility = System.Windows.Visibility.Hidden;

        }

        private void ColorButton_GotFocus(object? sender, EventArgs e)
        {
            holdFocus = !holdFocus;
        }

        private void ColorButton_LostFocus(object? sender, EventArgs e)
        {
            if (holdFocus)
            {
                // Focus goes back to the button before the modal dialog opens over the main form;
                // the flag is cleared only after ShowDialog returns.
                colorButton.Focus();
                colorDialog.ShowDialog(Application.Instance.MainForm);
                holdFocus = false;
            }

        }

        private void ColorDialog_ColorChanged(object? sender, EventArgs e)
        {
            try
            {
                var editId = Guid.Empty;
                ICommand command = null;
                // The case is chosen by the runtime type's simple name. A subclass with another
                // name, or a null object, reaches default and no command runs.
                switch (renraNexObject?.GetType().Name)
                {
                    case nameof(RenraNex.Structures.Structure):
                        command = new RenraNex.Commands.Structures.ModifyColor(renraNexObject.Id, colorDialog.Color.ToSD());
                        break;
                    case nameof(RenraNex.Regions.Region):
                        command = new RenraNex.Commands.Regions.ModifyColor(renraNexObject.Id, colorDialog.Color.ToSD());
                        break;
                    case nameof(RenraNex.Assemblies.Frame):
                        var frame = renraNexObject as RenraNex.Assemblies.Frame;
                        command = new RenraNex.Commands.Assemblies.ModifyColor(frame.Parent.Id, frame.Id, colorDialog.Color.ToSD());
                        break;
                    case nameof(RenraNex.Members.Member):
                        var member = renraNexObject as RenraNex.Members.Member;
                        command = new RenraNex.Commands.Members.ModifyColor(member.StructureId, member.Id, colorDialog.Color.ToSD());
                        break;
                    default:
                        break;
                }
                if (command != null) CommandManager.Instance.Execute(command);

            }
            catch (Exception exc)
            {
                Log.Error(viewModel.ActiveProject, "DE4F6499-356B-4231-96A3-CF58FC1212DC", exc.Message);
                MessageBox.Show(exc.Message, "RenraNex Error - DE4F6499-356B-4231-96A3-CF58FC1212DC", MessageBoxType.Error);

            }

        }

        protected Eto.Drawing.Color DrawingToEtoColor(System.Drawing.Color c)
        {
            // Scales each 0–255 channel to 0–1 and forces alpha to 1, ignoring the source alpha.
            // For example, R=255, G=128, B=0 gives (1.0, about 0.502, 0.0, 1.0).
            return new Eto.Drawing.Color(c.R / 255.0f, c.G / 255.0f, c.B / 255.0f, 1.0f);
        }

    }
}
