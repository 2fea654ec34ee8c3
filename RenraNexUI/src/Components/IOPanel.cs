/*
 * Shows the active project's name above import and export sections built from their own panels.
 * The name box is bound one way from the view model, so typing changes nothing until focus leaves.
 * The text is then trimmed of a trailing .stud extension and, if it differs from the project's
 * name, a ModifyName command runs through the command manager.
 */
using RenraNex;
using RenraNex.Doables.Erectables;
using RenraNex.Doables.Frameable;
using RenraNex.Primitives;
using RenraNex.Primitives.Members;
using RenraNexUI.ViewModels;
using STUDIO.Core.Network;
using System;
using System.Security;
using System.Text;
using Binding = Eto.Forms.Binding;
using Eto.Forms;
using Eto.Drawing;
using RenraNex.Commands;

namespace RenraNexUI.Components
{
    public class IOPanel : Panel
    {
        private BaseViewModel viewModel { get; set; }
        private TextBox activeProjectName { get; set; }
        public IOPanel(BaseViewModel vm)
        {
            viewModel = vm;
            DataContext = viewModel;

            TableLayout tableLayout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Padding = 5
            };

            var activeProjectLabel = new Label { Text = "Active Project:" };

            activeProjectName = new TextBox();
            // The one-way binding shows an empty string when there is no active project; edits
            // reach the project only through the command in the lost-focus handler.
            activeProjectName.TextBinding.BindDataContext(Binding.Property((BaseViewModel bvm) => bvm.ActiveProject).Convert(activeProject => activeProject?.Name ?? ""), DualBindingMode.OneWay);
            activeProjectName.LostFocus += ActiveProjectName_LostFocus;

            tableLayout.Rows.Add(new TableRow(activeProjectLabel, activeProjectName));

            var importControls = new Expander()
            {
                Header = "Import",
                Expanded = true,
                Content = new GroupBox { Content = new ImportStudFilePanel(vm)},
            };

            var exportControls = new Expander()
            {
                Header = "Export",
                Expanded = true,
                Content = new GroupBox { Content = new TableLayout()
                    {
                        Rows =
                        {
                            new TableRow(new ExportStudFilePanel(vm)),
                            new TableRow(new ExportFabricationFilesPanel(vm)),
                        }
                    }
                }
            };

            // The first layout becomes the top row of a new outer layout, with spacer panels 5
            // high around the expanders.
            tableLayout = new TableLayout()
            {
                Rows =
                {
                    new TableRow(tableLayout),

                    new TableRow(new Panel { Height = 5}),

                    new TableRow(importControls),
                    new TableRow(exportControls),

                    new TableRow(new Panel { Height = 5}),
                }
            };

            Content = tableLayout;
        }

        private void ActiveProjectName_LostFocus(object sender, EventArgs e)
        {
            var fileExtension = ".stud";

            // The check is case-sensitive and removes only one suffix: "Bridge.stud" becomes
            // "Bridge", while "Bridge.STUD" stays as typed.
            if (activeProjectName.Text.EndsWith(fileExtension))
            {
                activeProjectName.Text = activeProjectName.Text.Substring(0, activeProjectName.Text.Length - fileExtension.Length);
            }

            // With no active project, the trimmed text stays in the box and no command runs.
            if(viewModel.ActiveProject != null && viewModel.ActiveProject.Name != activeProjectName.Text)
            {
                var command = new RenraNex.Commands.Project.ModifyName(activeProjectName.Text);
                CommandManager.Instance.Execute(command);
            }
        }
    }
}
