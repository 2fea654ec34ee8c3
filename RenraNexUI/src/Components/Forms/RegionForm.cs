/*
 * Form that shows and edits a region. The constructor binds name, color, parent, extents,
 * independence flag and id to the view model's selected region. It fills the child-region,
 * assembly and member lists once from the region passed in and arranges every control in a
 * labelled table. The recipe dropdown lists only visible recipes. GetModifiedObject rebuilds that
 * same filtered list to turn the selected index back into a recipe. It then writes the edits into
 * a duplicate of the selected region. The parent button moves the selection up to the parent
 * region.
 */
using Eto.Drawing;
using Eto.Forms;
using Eto.Wpf;
using STUDIO.Core.Utility;
using RenraNex.Assemblies;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Structures;
using RenraNexUI.ViewModels;
using System;
using System.Linq;

namespace RenraNexUI.Components.Forms
{
    public class RegionForm : SFObjectForm
    {
        private readonly TextBox NameTextBox = new TextBox();
        private readonly ColorPicker ColorPicker = new ColorPicker();
        private readonly ListBox AssembliesListBox = new ListBox();
        private readonly ListBox MembersListBox = new ListBox();
        private readonly TextBox IdTextBox = new TextBox();
        private readonly Button ParentRegionButton = new Button();
        private readonly ListBox ChildRegionsListBox = new ListBox();
        private readonly DropDown RecipeDropDown = new DropDown();
        private readonly PlaneForm PlaneForm;
        private readonly TextBox ExtentsTextBox = new TextBox();
        private readonly CheckBox IsIndepentCheckBox = new CheckBox();
        public TableLayout Layout { get; set; }

        public RegionForm(BaseViewModel vm, Region region) : base(region) 
        {
            // This replaces the DataContext that the base constructor set to the region. Without
            // it, the BaseViewModel lambdas in the bindings below would not resolve against the
            // view model.
            this.DataContext = vm;

            // The button's caption is the parent's name, and clicking it navigates to that parent.
            ParentRegionButton.TextBinding.BindDataContext((BaseViewModel bvm) => (bvm.SelectedObject as Region).Parent.Name);
            ParentRegionButton.Click += NavigationButton_Click;

            NameTextBox.TextBinding.BindDataContext((BaseViewModel bvm) => (bvm.SelectedObject as Region).Name);

            // Channels are divided by 255 to get Eto's 0–1 floats, for example R 255 becomes 1f
            // and R 128 becomes about 0.502. Alpha is always 1, so any source transparency is not
            // shown.
            ColorPicker.BindDataContext(c => c.Value, Binding.Property((BaseViewModel bvm) => bvm.SelectedObject as Region).Convert(m => new Color(m.Color.R / 255f, m.Color.G / 255f, m.Color.B / 255f, 1f)));

            // These lists are filled once from the constructor's region argument and are not
            // bound, so they do not follow later changes of the selection.
            foreach (Region item in region.ChildrenRegions)
            {
                ChildRegionsListBox.Items.Add(item.Id.ToString());
            }

            foreach (IAssembly item in region.Assemblies)
            {
                AssembliesListBox.Items.Add(item.Id.ToString());
            }

            // Members are shown only by their GUID text.
            foreach (Guid item in region.MemberIds)
            {
                MembersListBox.Items.Add(item.ToString());
            }

            // The dropdown indexes line up with this filtered list, not with the full Recipes
            // list.
            var recipes = TypeLibrary.Instance.Recipes.Where(r => r.IsVisible).ToList();
            RecipeDropDown.Bind(dd => dd.DataStore, recipes, r => r.Select(recipe => recipe.Name).ToArray());
            // The selection is found by matching recipe Id. If the region's recipe is not visible,
            // FindIndex returns -1 and no entry is selected.
            RecipeDropDown.Bind(dd => dd.SelectedIndex, recipes, r => r.ToList().FindIndex(recipe => recipe.Id == region.Recipe.Id));

            // The extents are shown as their Id, not as their geometry.
            ExtentsTextBox.TextBinding.BindDataContext((BaseViewModel bvm) => (bvm.SelectedObject as Region).Extents.Id.ToString());

            // The plane sub-form gets the region's plane at construction, and GetModifiedObject
            // reads its edited value back.
            PlaneForm = new PlaneForm(region.Plane);
            // The cast to bool? matches the nullable type of CheckedBinding.
            IsIndepentCheckBox.CheckedBinding.BindDataContext((BaseViewModel bvm) => (bool?)(bvm.SelectedObject as Region).IsIndependent);
            IdTextBox.TextBinding.BindDataContext((BaseViewModel bvm) => (bvm.SelectedObject as Region).Id.ToString());

            TableLayout layout = new TableLayout()
            {
                Spacing = new Size(5, 5),

                Rows =
                {
                    new TableRow(new Label() { Text = "Parent:" }, ParentRegionButton),
                    new TableRow(new Label() { Text = "Name:" }, NameTextBox),
                    new TableRow(new Label() { Text = "Color:" }, ColorPicker),
                    new TableRow(new Label() { Text = "Child Regions:" }, ChildRegionsListBox),
                    new TableRow(new Label() { Text = "Assemblies:" }, AssembliesListBox),
                    new TableRow(new Label() { Text = "Members:" }, MembersListBox),
                    new TableRow(new Label() { Text = "Recipe:" }, RecipeDropDown),
                    new TableRow(new Label() { Text = "Extents:" }, ExtentsTextBox),
                    new TableRow(new Label() { Text = "Plane:" }, PlaneForm),
                    new TableRow(new Label() { Text = "Indepedent:" }, IsIndepentCheckBox),
                    new TableRow(new Label() { Text = "Id:" }, IdTextBox),
                }
            };
            this.Layout = layout;

            // The table becomes the form's visible content and is also kept in Layout.
            this.Content = this.Layout;
        }
        private void NavigationButton_Click(object sender, System.EventArgs e)
        {
            var vm = this.DataContext as BaseViewModel;
            // The selection is assigned directly to the parent region, so the bound controls
            // refresh to show that parent.
            vm.SelectedObject = (vm.SelectedObject as Region).Parent;
        }

        public override RenraNexObject GetModifiedObject()
        {
            var vm = this.DataContext as BaseViewModel;
            Region modifiedRegion = (vm.SelectedObject as Region).Duplicate();

            modifiedRegion.Name = this.NameTextBox.Text;
            modifiedRegion.Color = this.ColorPicker.Value.ToSD();
            // A negative index means nothing is selected, and then the duplicate keeps its
            // existing recipe. The filtered list is rebuilt here, so the index maps correctly only
            // while the set of visible recipes is the same as when the dropdown was filled.
            if (this.RecipeDropDown.SelectedIndex >= 0)
                modifiedRegion.Recipe = TypeLibrary.Instance.Recipes.Where(r => r.IsVisible).ToList()[this.RecipeDropDown.SelectedIndex];
            // The plane comes from the nested form's edited value.
            modifiedRegion.Plane = this.PlaneForm.GetModifiedObject();
            return modifiedRegion;
        }
    }
}
