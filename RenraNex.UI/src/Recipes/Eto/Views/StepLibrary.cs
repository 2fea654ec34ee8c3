/*
 * Shows the step types from a StepRegistry as a two-level tree of sections and step names. When
 * Add is clicked it reports the selected step's type id through AddRequested. Reload rebuilds the
 * whole tree from the registry's List(). Each tree item carries a NodeData tag that tells section
 * rows from step rows.
 */
using System;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.UI.Recipes.Core.Steps;

namespace RenraNex.UI.Recipes.Eto.Views
{
    public sealed class StepLibrary<TOp> : Panel
        where TOp : INamed
    {
        private readonly StepRegistry<TOp> _registry;
        private readonly TreeGridView _tree;

        public event Action<string>? AddRequested; // fires with typeId

        public StepLibrary(StepRegistry<TOp> registry)
        {
            _registry = registry;

            _tree = new TreeGridView { ShowHeader = false };
            // A single headerless column shows Values[0] of each item, which is the section name
            // or step name.
            _tree.Columns.Add(new GridColumn
            {
                Editable = false,
                Resizable = true,
                DataCell = new TextBoxCell(0), // 0 = first item in Values
                AutoSize = true,
                Expand = true
            });

            var btnAdd = new Button { Text = "Add", Height = 24 };
            btnAdd.Click += (_, __) =>
            {
                // Only a selected step row with a non-null type id fires. Section rows and an
                // empty selection do nothing.
                if (_tree.SelectedItem is TreeGridItem gi
                    && gi.Values is object[]{ Length: > 0 } 
                    && gi.Tag is NodeData { IsGroup: false, TypeId: not null })
                {
                    AddRequested?.Invoke(((NodeData)gi.Tag).TypeId!);
                }
            };

            Content = new StackLayout
            {
                Padding = new Padding(8),
                Spacing = 6,
                Orientation = Orientation.Vertical,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    new StackLayoutItem(_tree, expand: true),
                    new StackLayoutItem(btnAdd, expand: false)
                }
            };

            // The tree is filled once here. Registry changes appear only after Reload is called
            // again.
            Reload();
        }

        public void Reload()
        {
            var root = new TreeGridItem();

            // Entries whose section is null, empty or only whitespace are grouped under "General".
            // Sections and the names within them sort case-insensitively by current culture, so
            // "beta" comes before "Gamma".
            foreach (var group in _registry.List()
                                           .GroupBy(x => string.IsNullOrWhiteSpace(x.section) ? "General" : x.section)
                                           .OrderBy(g => g.Key, StringComparer.CurrentCultureIgnoreCase))
            {
                var gNode = new TreeGridItem { Values = new object[] { group.Key }, Tag = new NodeData { IsGroup = true, Text = group.Key } };
                foreach (var s in group.OrderBy(s => s.name, StringComparer.CurrentCultureIgnoreCase))
                {
                    gNode.Children.Add(new TreeGridItem { Values = new object[] { s.name }, Tag = new NodeData { IsGroup = false, TypeId = s.typeId, Text = s.name } });
                }
                root.Children.Add(gNode);
            }

            _tree.DataStore = root;

            // Preselects the first step of the first section. If that section has no steps it is
            // selected itself, and an empty registry leaves nothing selected.
            var first = root.Children.Count > 0 ? root.Children[0] as TreeGridItem : null;
            
            if (first != null)
                if (first.Children.Count > 0) // select first step of first section
                    _tree.SelectedItem = first.Children[0] as TreeGridItem;
                else
                    _tree.SelectedItem = first; // select first section
        }
        
        private class NodeData { public bool IsGroup; public string? TypeId; public string Text = ""; }

    }
}
