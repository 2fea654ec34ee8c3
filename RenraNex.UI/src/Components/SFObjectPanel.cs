/*
 * Shows the view model's selected object in a form chosen by its runtime type. Back and forward
 * buttons step through a history of visited object ids, and an Update button sends the edited copy
 * to the command manager. A change to SelectedObject raises PropertyChanged, which calls Render.
 * Render records the id in History unless IsUndoRedo is set, then rebuilds the whole layout around
 * a new form. Previous and Next move CurrentIndex, look the stored id up in the active project and
 * set SelectedObject with IsUndoRedo raised, so the Render that follows records no new entry.
 */
using Eto.Forms;
using RenraNex.Assemblies;
using RenraNex.Commands;
using RenraNex.Commands.Assemblies;
using RenraNex.Commands.Regions;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Structures;
using RenraNex.UI.Components.Forms;
using RenraNex.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Timers;
using Timer = System.Timers.Timer;

namespace RenraNex.UI.Components
{
    /// <summary>
    /// A Panel that renders a form to display and edit RenraNexObjects.
    /// </summary>
    public class SFObjectPanel<T> : Panel
    {
        /// <summary>
        /// The ViewModel for the current Comparison.
        /// </summary>
        public IPlatformViewModel ViewModel { get; set; }

        /// <summary>
        /// Button to go back to the previously selected RenraNexObject.
        /// </summary>
        private readonly Button Previous;

        /// <summary>
        /// Button to go forward to the next selected RenraNexObject in the history.
        /// </summary>
        private readonly Button Next;

        /// <summary>
        /// Panel method to update the object's data with its corresponding form's data.
        /// </summary>
        private readonly Button Update;

        /// <summary>
        /// The form displaying the selected object's data.
        /// </summary>
        private SFObjectForm SFObjectForm;

        /// <summary>
        /// Label to display the object's name and id.
        /// </summary>
        private readonly Label Header;

        /// <summary>
        /// Ids of the objects shown, oldest first. Only ids are kept, so an entry is looked up
        /// again through GetRenraNexObjectById when it is revisited.
        /// </summary>
        private List<Guid> History;

        /// <summary>
        /// Position of the shown entry in History, or -1 while History is empty.
        /// </summary>
        private int CurrentIndex;

        /// <summary>
        /// True only while Previous or Next assign SelectedObject, telling Render to leave History
        /// unchanged.
        /// </summary>
        private bool IsUndoRedo;

        /// <summary>
        /// Initializes a new instance of the <see cref="SFObjectPanel"/> class.
        /// </summary>
        /// <param name="vm">The view model containing the RenraNexObject to display.</param>
        public SFObjectPanel(IPlatformViewModel vm)
        {
            Previous = new Button() { Text = "↶", Cursor = Cursors.Pointer, Width = 25 };
            Next = new Button() { Text = "↷", Cursor = Cursors.Pointer, Width = 25 };
            Update = new Button() { Text = "Update", Cursor = Cursors.Pointer };
            Header = new Label() { TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Font = Eto.Drawing.SystemFonts.Bold(8) };
            // Starting at -1 means the first Render computes removeIndex 0, removes nothing from
            // the empty list, appends the id and lands on index 0.
            CurrentIndex = -1;

            this.ViewModel = vm;
            History = new List<Guid>();

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            Previous.Click += Previous_Click;
            Next.Click += Next_Click;
            Update.Click += Update_Click;

            // An object already selected when the panel is built is rendered at once and becomes
            // the first History entry.
            if (ViewModel.SelectedObject != null)
            {
                Render();
            }
            else
            {
                Header.Text = "No Object Selected";
                Content = Header;
            }

            UnLoad += SFObjectPanel_UnLoad;
        }

        private void SFObjectPanel_UnLoad(object sender, EventArgs e)
        {
            // Detaching from the view model stops later selection changes from rebuilding a panel
            // that is no longer loaded.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;

            Previous.Click -= Previous_Click;
            Next.Click -= Next_Click;
            Update.Click -= Update_Click;

            UnLoad -= SFObjectPanel_UnLoad;
        }

        /// <summary>
        /// Event handler for changes to the view model state.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.SelectedObject))
            {
                Render();
            }
        }

        private void Update_Click(object sender, EventArgs e)
        {
            // The button stays hidden and Loading stays true for the fixed 500 ms set below,
            // however long the command takes.
            Update.Visible = false;
            ViewModel.Loading = true;

            Type type = ViewModel.SelectedObject.GetType();

            // Structure, Region and Member are matched by exact type and assemblies through
            // IAssembly, in the same order as Render, so the form built there is the one read
            // here. An object of any other type executes no command.
            if (type == typeof(Structure))
            {
                Structure structure = SFObjectForm.GetModifiedObject() as Structure;
                ReplaceStructure command = new ReplaceStructure(structure);

                CommandManager.Instance.Execute(command, true);
            }
            else if (type == typeof(Region))
            {
                Region region = SFObjectForm.GetModifiedObject() as Region;
                ReplaceRegion command = new ReplaceRegion(region);

                CommandManager.Instance.Execute(command, true);
            }
            else if (ViewModel.SelectedObject is IAssembly)
            {
                IAssembly assembly = SFObjectForm.GetModifiedObject() as IAssembly;
                ReplaceAssembly command = new ReplaceAssembly(assembly);

                CommandManager.Instance.Execute(command, true);
            }
            else if (type == typeof(Member))
            {
                Member member = SFObjectForm.GetModifiedObject() as Member;
                // A member is submitted through ModifyMembers as a one-element list under its
                // StructureId.
                ModifyMembers command = new ModifyMembers(member.StructureId, new List<Member> { member });

                CommandManager.Instance.Execute(command, true);
            }

            // Elapsed runs on a thread-pool thread, so the UI changes are marshalled through
            // Application.Instance.Invoke, where the timer is also stopped and disposed.
            Timer timer = new Timer { Interval = 500 };
            timer.Elapsed += (timerSender, timerArgs) =>
            {
                Application.Instance.Invoke(() =>
                {
                    timer.Stop();
                    Update.Visible = true;
                    ViewModel.Loading = false;
                    timer.Dispose();
                });
            };

            timer.Start();
        }

        /// <summary>
        /// Event handler for the Next button.
        /// </summary>
        private void Next_Click(object sender, EventArgs e)
        {
            // Does nothing on the last entry; with three entries and CurrentIndex 2 the click is
            // ignored.
            if (CurrentIndex < History.Count - 1)
            {
                IsUndoRedo = true;
                CurrentIndex++;

                IRenraNexObject renraNexObject = GetRenraNexObjectById(History[CurrentIndex]);

                // For a deleted object SelectedObject is left unchanged, so Render is not called.
                // Only the message appears and the form is emptied, while CurrentIndex still moves
                // onto the missing entry.
                if (renraNexObject == null)
                {
                    Header.Text = "This RenraNexObject no longer exists in the active project.";
                    SFObjectForm.Content = null;
                }
                else
                {
                    ViewModel.SelectedObject = renraNexObject;
                }

                // The flag is cleared only after the assignment, so a Render raised during it
                // keeps History as it is.
                IsUndoRedo = false;
            }
        }

        /// <summary>
        /// Event handler for the Previous button.
        /// </summary>
        private void Previous_Click(object sender, EventArgs e)
        {
            // Stops at index 0, since the first entry has nothing before it.
            if (CurrentIndex > 0)
            {
                IsUndoRedo = true;
                CurrentIndex--;

                IRenraNexObject renraNexObject = GetRenraNexObjectById(History[CurrentIndex]);

                if (renraNexObject == null)
                {
                    Header.Text = "This RenraNexObject no longer exists in the active project.";
                    SFObjectForm.Content = null;
                    // Update is hidden because there is no object to submit.
                    Update.Visible = false;
                }
                else
                {
                    ViewModel.SelectedObject = renraNexObject;
                    Update.Visible = true;
                }

                IsUndoRedo = false;
            }
        }

        /// <summary>
        /// Renders the form and data fields relevant to the data in the view model.
        /// </summary>
        private void Render()
        {

            // With no selection, History and the existing layout are kept; only the header
            // changes, and the form and Update are hidden.
            if (ViewModel.SelectedObject == null)
            {
                Header.Text = "No Object selected.";
                if (SFObjectForm != null)
                {
                    SFObjectForm.Content = null;
                }
                Update.Visible = false;
                return;
            }
            else
            {
                if (!IsUndoRedo)
                {
                    // Ensure no "Next" history
                    int removeIndex = CurrentIndex + 1;
                    // Selecting a new object drops every entry after the current one. For example,
                    // History [A, B, C] at index 0 after two Previous clicks becomes [A, D] at
                    // index 1 when D is selected. Reselecting the shown object appends its id
                    // again.
                    History.RemoveRange(removeIndex, History.Count - removeIndex);
                    History.Add(ViewModel.SelectedObject.Id);
                    CurrentIndex++;
                }
            }

            Header.Text = BuildHeader();

            Type type = ViewModel.SelectedObject.GetType();

            // A new form is built from the view model on every render, so edits in the previous
            // form are not carried over.
            if (type == typeof(Structure))
            {
                SFObjectForm = new StructureForm(ViewModel, ViewModel.SelectedObject as Structure);
            }
            else if (type == typeof(Region))
            {
                SFObjectForm = new RegionForm(ViewModel, ViewModel.SelectedObject as Region);
            }
            else if (ViewModel.SelectedObject is IAssembly)
            {
                SFObjectForm = new AssemblyForm(ViewModel, ViewModel.SelectedObject as IAssembly);
            }
            else if (type == typeof(Member))
            {
                SFObjectForm = new MemberForm(ViewModel, ViewModel.SelectedObject as Member);
            }
            else
            {
                // For an unsupported type SFObjectForm keeps the form it held before, and
                // BuildHeader has already shown this same message once.
                MessageBox.Show($"Objects of type {ViewModel.SelectedObject.GetType()}, are not yet supported by the Object Explorer panel.", "RenraNex", MessageBoxType.Error);

            }

            // A new layout is built each time but reuses the same Previous, Next, Header and
            // Update controls, so their click handlers stay attached.
            DynamicLayout layout = new DynamicLayout();

            layout.Add(new TableLayout { Rows = { new TableRow(Previous, Next, Header) } });
            layout.Add(new Panel() { Height = 5 });
            layout.Add(SFObjectForm);
            layout.Add(new Panel() { Height = 5 });
            layout.Add(new Panel() { Content = Update });
            layout.Add(new Panel() { Height = 5 });

            Scrollable scrollable = new Scrollable() { Content = layout, Padding = 5 };

            // Brings Update back after a null selection or a missing history entry had hidden it.
            Update.Visible = true;

            Content = scrollable;
        }

        /// <summary>
        /// Creates the breadcrumb header for the selected object.
        /// </summary>
        private string BuildHeader()
        {
            // The header stays empty when nothing is selected or the type is unsupported.
            string header = "";

            if (ViewModel.SelectedObject != null)
            {
                Type type = ViewModel.SelectedObject.GetType();

                if (type == typeof(Structure))
                {
                    Structure structure = ViewModel.SelectedObject as Structure;
                    header = $"Structure: {structure.Name}";
                }
                else if (type == typeof(Region))
                {
                    Region region = ViewModel.SelectedObject as Region;
                    header = $"Region: {region.Name}";
                }
                else if (ViewModel.SelectedObject is IAssembly)
                {
                    IAssembly assembly = ViewModel.SelectedObject as IAssembly;
                    // An assembly shows its parent structure before its own name.
                    header = $"Structure: {assembly.Parent.Name} < Assembly: {assembly.Name}";
                }
                else if (type == typeof(Member))
                {
                    Member member = ViewModel.SelectedObject as Member;
                    // A member shows its full path, for example "Structure: S < Assembly: A <
                    // Member: M".
                    header = $"Structure: {member.Structure.Name} < Assembly: {member.Assembly.Name} < Member: {member.Name}";
                }
                else
                {
                    MessageBox.Show($"Objects of type {ViewModel.SelectedObject.GetType()}, are not yet supported by the Object Explorer panel.", "RenraNex", MessageBoxType.Error);
                }
            }

            return header;
        }

        /// <summary>
        /// Searches the current active project for a RenraNexObject corresponding to the input Guid.
        /// </summary>
        /// <param name="objectId">The ID to search for.</param>
        /// <returns>The RenraNexObject if found, otherwise null.</returns>
        public static IRenraNexObject GetRenraNexObjectById(Guid objectId)
        {
            // Searches only structures, their assemblies and those assemblies' members; a region
            // is a structure kept in the same table, so it is found by the first check.
            foreach (Structure structure in RenraNexProject.ActiveProject.Structures)
            {
                // The search runs depth first (the structure, then each assembly, then its
                // members) and returns the first match.
                if (structure.Id == objectId)
                {
                    return structure;
                }

                foreach (IAssembly assembly in structure.Assemblies)
                {
                    if (assembly.Id == objectId)
                    {
                        return assembly;
                    }

                    foreach (Member member in assembly.GetMembers())
                    {
                        if (member.Id == objectId)
                        {
                            return member;
                        }
                    }
                }
            }

            // Null means the id is no longer in the active project; Previous and Next show a
            // message in that case.
            return null;
        }
    }
}
