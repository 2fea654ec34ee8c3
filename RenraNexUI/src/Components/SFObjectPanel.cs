/*
 * Shows an editing form for the view model's selected object, with back and forward buttons over a
 * history of visited object ids and an Update button that applies the edits. A SelectedObject
 * change raises PropertyChanged, which calls Render. Render appends the id to History unless
 * IsUndoRedo is set, then rebuilds the header and picks a form by the object's type. Previous and
 * Next move CurrentIndex, look the id up again in the active project and set SelectedObject with
 * IsUndoRedo raised, so the revisit is not recorded. Update sends the form's modified object
 * through CommandManager and hides the button for half a second.
 */
namespace RenraNexUI.Components;

public class SFObjectPanel<T> : Panel
{
    public ViewModels.BaseViewModel ViewModel { get; set; }

    private readonly Button Previous;
    private readonly Button Next;
    private readonly Button Update;
    private readonly Label Header;

    private Forms.SFObjectForm SFObjectForm;

    /// <summary>
    /// Holds ids rather than objects, so each back or forward step resolves its entry against the
    /// current project.
    /// </summary>
    private List<Guid> History;
    /// <summary>
    /// Index of the shown entry in History; it is -1 while History is empty.
    /// </summary>
    private int CurrentIndex;

    /// <summary>
    /// True only while Previous or Next sets SelectedObject, telling Render to leave History alone.
    /// </summary>
    private bool IsUndoRedo;

    public SFObjectPanel(ViewModels.BaseViewModel vm)
    {
        Previous = new Button 
        { 
            Text = "↶",
            Cursor = Cursors.Pointer,
            Width = 25
        };
        Next = new Button
        {
            Text = "↷",
            Cursor = Cursors.Pointer,
            Width = 25
        };
        Update = new Button
        {
            Text = "Update",
            Cursor = Cursors.Pointer
        };
        Header = new Label
        { 
            TextAlignment = TextAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center, 
            Font = SystemFonts.Bold(8) 
        };

        CurrentIndex = -1;
        IsUndoRedo = false;

        ViewModel = vm;
        History = new List<Guid>();

        ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        Previous.Click += Previous_Click;
        Next.Click += Next_Click;
        Update.Click += Update_Click;

        // When an object is already selected, Render records it as the first History entry.
        if (ViewModel.SelectedObject != null)
            Render();
        else
        {
            Header.Text = "No Object Selected";
            Content = Header;
        }

        UnLoad += SFObjectPanel_UnLoad;
    }

    private void SFObjectPanel_UnLoad(object sender, EventArgs e)
    {
        // Detaching from the view model stops later selection changes from calling Render on this
        // panel.
        ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        Previous.Click -= Previous_Click;
        Next.Click -= Next_Click;
        Update.Click -= Update_Click;
        UnLoad -= SFObjectPanel_UnLoad;
    }

    private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ViewModels.BaseViewModel.SelectedObject))
            Render();
    }

    private void Update_Click(object sender, EventArgs e)
    {
        Update.Visible = false;
        ViewModel.Loading = true;
        // Picks the command by exact runtime type, except for assemblies, which match when their
        // type derives directly from Assembly. Each path applies the form's GetModifiedObject
        // result. A member goes through ModifyMembers on its owning structure as a one-item
        // collection.
        Type type = ViewModel.SelectedObject.GetType();

        if (type == typeof(RenraNex.Structures.Structure))
        {
            RenraNex.Structures.Structure structure = SFObjectForm.GetModifiedObject() as RenraNex.Structures.Structure;
            RenraNex.Commands.Structures.ReplaceStructure command = new RenraNex.Commands.Structures.ReplaceStructure(structure);
            RenraNex.Commands.CommandManager.Instance.Execute(command, true);
        }
        else if (type == typeof(RenraNex.Regions.Region))
        {
            RenraNex.Regions.Region region = SFObjectForm.GetModifiedObject() as RenraNex.Regions.Region;
            RenraNex.Commands.Regions.ReplaceRegion command = new RenraNex.Commands.Regions.ReplaceRegion(region);
            RenraNex.Commands.CommandManager.Instance.Execute(command, true);
        }
        else if (type.BaseType == typeof(RenraNex.Assemblies.Assembly))
        {
            RenraNex.Assemblies.Assembly assembly = SFObjectForm.GetModifiedObject() as RenraNex.Assemblies.Assembly;
            RenraNex.Commands.Assemblies.ReplaceAssembly command = new RenraNex.Commands.Assemblies.ReplaceAssembly(assembly);
            RenraNex.Commands.CommandManager.Instance.Execute(command, true);
        }
        else if (type == typeof(RenraNex.Members.Member))
        {
            RenraNex.Members.Member member = SFObjectForm.GetModifiedObject() as RenraNex.Members.Member;
            RenraNex.Commands.Structures.ModifyMembers command = new RenraNex.Commands.Structures.ModifyMembers(member.StructureId, [member]);
            RenraNex.Commands.CommandManager.Instance.Execute(command, true);
        }

        // System.Timers.Timer raises Elapsed on a thread-pool thread, so the UI changes are
        // invoked on the UI thread, and the timer stops and disposes itself on its first tick.
        // After a click, the button reappears and Loading clears 500 ms later, without waiting for
        // the command.
        System.Timers.Timer timer = new System.Timers.Timer();
        timer.Interval = 500;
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

    private void Next_Click(object sender, EventArgs e)
    {
        // Moves forward only when an entry exists past CurrentIndex: with History [A, B, C] and
        // CurrentIndex 1, the index becomes 2 and C is selected.
        if (CurrentIndex < History.Count - 1)
        {
            IsUndoRedo = true;
            CurrentIndex++;
            RenraNex.Projects.RenraNexObject nextEntry = GetRenraNexObjectById(History[CurrentIndex]);

            // If the object is gone from the project, SelectedObject stays as it was and only the
            // header and form change.
            if (nextEntry == null)
            {
                Header.Text = "This RenraNexObject no longer exists in the active project.";
                SFObjectForm.Content = null;
            }
            else
            {
                ViewModel.SelectedObject = nextEntry;
            }

            IsUndoRedo = false;
        }
    }

    private void Previous_Click(object sender, EventArgs e)
    {
        // Stops at the first entry; from index 2 in [A, B, C] it moves to 1 and selects B.
        if (CurrentIndex > 0)
        {
            IsUndoRedo = true;
            CurrentIndex--;
            RenraNex.Projects.RenraNexObject previousEntry = GetRenraNexObjectById(History[CurrentIndex]);

            if (previousEntry == null)
            {
                Header.Text = "This RenraNexObject no longer exists in the active project.";
                SFObjectForm.Content = null;
                // Update is hidden while the entry cannot be resolved and shown again once a live
                // object is selected.
                Update.Visible = false;
            }
            else
            {
                ViewModel.SelectedObject = previousEntry;
                Update.Visible = true;
            }

            IsUndoRedo = false;
        }
    }

    private void Render()
    {
        // Keeps the existing layout and only changes the header text, the form content and the
        // Update button.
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

        if (IsUndoRedo == false)
        {
            // Selecting a new object drops every entry after the current one: History [A, B, C] at
            // index 0 plus D becomes [A, D] at index 1. From the empty state, RemoveRange(0, 0)
            // removes nothing and the index goes from -1 to 0.
            History.RemoveRange(CurrentIndex + 1, History.Count - (CurrentIndex + 1));
            History.Add(ViewModel.SelectedObject.Id);
            CurrentIndex++;
        }

        Header.Text = BuildHeader();
        Type type = ViewModel.SelectedObject.GetType();

        if (type == typeof(RenraNex.Structures.Structure))
        {
            RenraNex.Structures.Structure structure = ViewModel.SelectedObject as RenraNex.Structures.Structure;
            SFObjectForm = new Forms.StructureForm(ViewModel, structure);
        }
        else if (type == typeof(RenraNex.Regions.Region))
        {
            RenraNex.Regions.Region region = ViewModel.SelectedObject as RenraNex.Regions.Region;
            SFObjectForm = new Forms.RegionForm(ViewModel, region);
        }
        else if (ViewModel.SelectedObject as RenraNex.Assemblies.Assembly is RenraNex.Assemblies.Assembly assembly)
        {
            SFObjectForm = new Forms.AssemblyForm(ViewModel, assembly);
        }
        else if (type == typeof(RenraNex.Members.Member))
        {
            RenraNex.Members.Member member = ViewModel.SelectedObject as RenraNex.Members.Member;
            SFObjectForm = new Forms.MemberForm(ViewModel, member);
        }
        else
            MessageBox.Show($"Objects of type {ViewModel.SelectedObject.GetType()}, are not yet supported by the Object Explorer panel.", "RenraNex", MessageBoxType.Error);

        // The layout is rebuilt on every render and reuses the same Previous, Next, Header and
        // Update controls.
        DynamicLayout dynamicLayout = new DynamicLayout();
        dynamicLayout.Add(new TableLayout { Rows = { new(Previous, Next, Header) } });
        dynamicLayout.Add(new Panel { Height = 5 });
        dynamicLayout.Add(SFObjectForm);
        dynamicLayout.Add(new Panel { Height = 5 });
        dynamicLayout.Add(new Panel { Content = Update });
        dynamicLayout.Add(new Panel { Height = 5 });

        Scrollable scrollable = new Scrollable()
        {
            Content = dynamicLayout,
            Padding = 5
        };

        Update.Visible = true;

        Content = scrollable;
    }

    private string BuildHeader()
    {
        // Returns an empty string when nothing is selected; otherwise it gives a path from the
        // structure down, such as Structure: Bridge < Assembly: Deck < Member: B1.
        string headerMessage = "";

        if (ViewModel.SelectedObject == null)
            return headerMessage;

        Type type = ViewModel.SelectedObject.GetType();

        if (type == typeof(RenraNex.Structures.Structure))
        {
            RenraNex.Structures.Structure structure = ViewModel.SelectedObject as RenraNex.Structures.Structure;
            headerMessage = $"Structure: {structure.Name}";
        }
        else if (type == typeof(RenraNex.Regions.Region))
        {
            RenraNex.Regions.Region region = ViewModel.SelectedObject as RenraNex.Regions.Region;
            headerMessage = $"Region: {region.Name}";
        }
        else if (ViewModel.SelectedObject as RenraNex.Assemblies.Assembly is RenraNex.Assemblies.Assembly assembly)
        {
            headerMessage = $"Structure: {assembly.Parent.Name} < Assembly: {assembly.Name}";
        }
        else if (type == typeof(RenraNex.Members.Member))
        {
            RenraNex.Members.Member member = ViewModel.SelectedObject as RenraNex.Members.Member;
            headerMessage = $"Structure: {member.Structure.Name} < Assembly: {member.Assembly.Name} < Member: {member.Name}";
        }
        else
            MessageBox.Show($"Objects of type {ViewModel.SelectedObject.GetType()}, are not yet supported by the Object Explorer panel.", "RenraNex", MessageBoxType.Error);

        return headerMessage;
    }

    /// <summary>
    /// Depth-first search of the active project: structures, then their assemblies, then members.
    /// A Region is a structure kept in the same table, so it is found by the first check.
    /// </summary>
    public static RenraNex.Projects.RenraNexObject GetRenraNexObjectById(Guid objectId)
    {
        // Requires an active project; the first match in this order is returned.
        foreach (RenraNex.Structures.Structure structure in RenraNex.Projects.RenraNexProject.ActiveProject.Structures)
        {
            if (structure.Id == objectId)
                return structure;

            foreach (RenraNex.Assemblies.IAssembly assembly in structure.Assemblies)
            {
                // An assembly that is not an Assembly becomes null through the cast, so null is
                // returned and the search ends.
                if (assembly.Id == objectId)
                    return assembly as RenraNex.Assemblies.Assembly;

                foreach (RenraNex.Members.Member member in assembly.GetMembers())
                {
                    if (member.Id == objectId)
                        return member;
                }
            }
        }
        // Null reaches Previous and Next, which then show that the object no longer exists.
        return null;
    }
}
