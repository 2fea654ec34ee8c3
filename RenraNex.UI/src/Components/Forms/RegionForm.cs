/*
 * Edits a region's name, color, recipe and plane, and shows its assemblies, members, extents and
 * id. Bindings go through the view model's selected object, while the list boxes, recipe selection
 * and nested plane form are filled once from the region passed in, so both should be the same
 * region. GetModifiedObject copies the selected region and writes the edited values onto the copy.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Assemblies;
using RenraNex.Projects;
using RenraNex.Regions;
using Region = RenraNex.Regions.Region;
using RenraNex.UI.ViewModels;
using System.Linq;

namespace RenraNex.UI.Components.Forms
{
  public class RegionForm : SFObjectForm
  {
    private readonly TextBox NameTextBox;
    private readonly ColorPicker ColorPicker;
    private readonly ListBox AssembliesListBox;
    private readonly ListBox MembersListBox;
    private readonly TextBox IdTextBox;
    private readonly DropDown RecipeDropDown;

    private readonly PlaneForm PlaneForm;
    private readonly TextBox ExtentsTextBox;

    public TableLayout Layout { get; set; }

    public RegionForm(IPlatformViewModel vm, Region region) : base(region)
    {
      NameTextBox = new TextBox();
      ColorPicker = new ColorPicker();
      AssembliesListBox = new ListBox();
      MembersListBox = new ListBox();
      IdTextBox = new TextBox();
      RecipeDropDown = new DropDown();
      ExtentsTextBox = new TextBox();

      // This replaces the region that the SFObjectForm constructor set as context, which is why
      // every binding casts SelectedObject to Region.
      DataContext = vm;

      NameTextBox.TextBinding.BindDataContext((IPlatformViewModel bvm) => (bvm.SelectedObject as Region).Name);

      // Alpha is forced to 1, so after saving through ToSD a region color with alpha 128 comes
      // back with alpha 255. R 255 maps to 1.0 and back to 255.
      ColorPicker.BindDataContext(p => p.Value, Binding.Property((IPlatformViewModel bvm) => bvm.SelectedObject as Region).Convert((Region m) => new Color(m.Color.R / 255.0f, m.Color.G / 255.0f, m.Color.B / 255.0f, 1.0f)));

      foreach (var item in region.Assemblies)
      {
        AssembliesListBox.Items.Add(item.Id.ToString());
      }

      foreach (var item in region.MemberIds)
      {
        MembersListBox.Items.Add(item.ToString());
      }

      var recipes = RenraNexProject.ActiveProject.Recipes.ToList();
      RecipeDropDown.Bind(dd => dd.DataStore, recipes, r => r.Select(recipe => recipe.Name).ToArray());
      // Selects the recipe whose Id matches the region's recipe; with no match, FindIndex gives -1
      // and nothing is selected.
      RecipeDropDown.Bind(dd => dd.SelectedIndex, recipes, r => r.ToList().FindIndex(recipe => recipe.Id == region.Recipe.Id));

      ExtentsTextBox.TextBinding.BindDataContext((IPlatformViewModel bvm) => (bvm.SelectedObject as Region).OriginalExtents.Id.ToString());

      PlaneForm = new PlaneForm(region.Plane);

      IdTextBox.TextBinding.BindDataContext((IPlatformViewModel bvm) => (bvm.SelectedObject as Region).Id.ToString());

      Layout = new TableLayout
      {
        Spacing = new Eto.Drawing.Size(5, 5),
        Rows =
                {
                    new TableRow(new Label { Text = "Name:" }, NameTextBox),
                    new TableRow(new Label { Text = "Color:" }, ColorPicker),
                    new TableRow(new Label { Text = "Assemblies:" }, AssembliesListBox),
                    new TableRow(new Label { Text = "Members:" }, MembersListBox),
                    new TableRow(new Label { Text = "Recipe:" }, RecipeDropDown),
                    new TableRow(new Label { Text = "Extents:" }, ExtentsTextBox),
                    new TableRow(new Label { Text = "Plane:" }, PlaneForm),
                    new TableRow(new Label { Text = "Id:" }, IdTextBox)
                }
      };

      Content = Layout;
    }

    private void NavigationButton_Click(object sender, System.EventArgs e)
    {
      var vm = DataContext as IPlatformViewModel;
      // Moves the view model's selection up to the region's Parent.
      vm.SelectedObject = (vm.SelectedObject as Region).Parent;
    }

    public override Projects.IRenraNexObject GetModifiedObject()
    {
      var region = (DataContext as IPlatformViewModel).SelectedObject as Region;
      // Edits go onto a duplicate, and SelectedObject must still be a Region when this runs. The
      // extents and id boxes are not read back.
      var dup = region.Duplicate();

      dup.Name = NameTextBox.Text;
      dup.Color = ColorPicker.Value.ToSD();
      // The index is applied to a fresh copy of the project's recipe list, so it picks the recipe
      // shown only while that list keeps its order.
      if (RecipeDropDown.SelectedIndex >= 0)
        dup.Recipe = (RenraNex.Projects.Asset<Recipe>)RenraNexProject.ActiveProject.Recipes.ToList()[RecipeDropDown.SelectedIndex];
      dup.Plane = PlaneForm.GetModifiedObject();

      return dup;
    }
  }
}
