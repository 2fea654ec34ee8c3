/*
 * Builds a side panel that shows the active project's name in an editable text box above
 * expandable Import and Export sections, each holding panels that receive the same view model. The
 * text box is bound to the view model's active project and shows its name, or an empty string when
 * there is no project. When the box loses focus, the edited text becomes a rename command that is
 * sent through the shared command manager.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Commands;
using RenraNex.Commands.Project;
using RenraNex.UI.ViewModels;

namespace RenraNex.UI.Components
{
    public class IOPanel : Panel
    {
        IPlatformViewModel viewModel;
        TextBox activeProjectName;
        public IOPanel(IPlatformViewModel vm)
        {
            viewModel = vm;
            // Setting the DataContext lets the text box binding below resolve ActiveProject
            // against this view model.
            DataContext = viewModel;
            var layout = new TableLayout()
            {
                Spacing = new Size(5, 5),
                Padding = 5
            };
            var activeProjectLabel = new Label()
            {
                Text = "Active Project:"
            };

            activeProjectName = new TextBox();
            activeProjectName.TextBinding.BindDataContext(Binding.Property((IPlatformViewModel bvm) => bvm.ActiveProject).Convert(r =>
            {
                return $"{r?.Name ?? ""}";
            }, null), DualBindingMode.TwoWay);
            // Renaming happens on focus loss rather than on every keystroke, so one edit produces
            // at most one rename command.
            activeProjectName.LostFocus += ActiveProjectName_LostFocus;

            layout.Rows.Add(new TableRow(activeProjectLabel, activeProjectName));

            var fileFormatButtons = new Expander()
            {
                Header = "Import",
                Expanded = true,
                Content = new GroupBox()
                {
                    Content = new ImportStudFilePanel(vm)
                }
            };


            var exportFormatButtons = new Expander()
            {
                Header = "Export",
                Expanded = true,
                Content = new GroupBox()
                {
                    Content = new TableLayout()
                    {
                        Rows =
                            {
                                new TableRow(new ExportStudFilePanel(vm)),
                                new TableRow(new ExportFabricationFilesPanel(vm)),
                            }
                    }
                }
            };

            Content = new TableLayout()
            {
                Rows =
                {
                    new TableRow(layout),
                    new TableRow( new Panel{Height = 5 }),
                    new TableRow(fileFormatButtons),
                    new TableRow(exportFormatButtons),
                    new TableRow( new Panel{Height = 5 }),
                }
            };
        }

        private void ActiveProjectName_LostFocus(object sender, System.EventArgs e)
        {
            string fileExt = ".stud";
            // A trailing .stud extension is stripped first, so typing "Bridge.stud" leaves
            // "Bridge" both in the box and as the new name.
            if (activeProjectName.Text.EndsWith(fileExt))
            {
                activeProjectName.Text = activeProjectName.Text.Substring(0, activeProjectName.Text.Length - fileExt.Length);
            }
            // No command is issued when there is no active project or the name is unchanged, so a
            // focus change without an edit does nothing.
            if (viewModel.ActiveProject != null && viewModel.ActiveProject.Name != activeProjectName.Text)
            {
                var modifyNameCommand = new ModifyName(activeProjectName.Text);
                CommandManager.Instance.Execute(modifyNameCommand, true);
            }



        }
    }
}
