/*
 * Builds an Eto form for one step from its visible parameters, one row per parameter rendered by
 * the control factory, and supplies header tags that summarize parameter values. The layout is
 * built once, in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using RenraNex.UI.Recipes.Core.Params.Abstractions;
using RenraNex.UI.Recipes.Core.Params.Render;
using RenraNex.UI.Recipes.Core.Params.Simple;
using RenraNex.UI.Recipes.Core.ViewModels;

namespace RenraNex.UI.Recipes.Eto.Editors
{
    public sealed class AutoStepEditor<TOp> : Panel
    {
        private readonly StepViewModel<TOp> _node;
        private readonly ControlFactory<Control> _factory;
        private readonly DynamicLayout _dl;

        public AutoStepEditor(StepViewModel<TOp> node, ControlFactory<Control> factory)
        {
            _node = node;
            _factory = factory;

            _dl = new DynamicLayout
            {
                Padding = new Padding(8, 0, 8, 8),
                Spacing = new Size(8, 6)
            };

            Content = _dl;
            Build();
        }

        private void Build()
        {
            _dl.Clear();
            // сформируем ряды «Label + Control», скрывая IsHidden
            foreach (var p in _node.Step.Params.Where(pp => !pp.IsHidden))
            {
                var row = _factory.Render(p);
                // A checkbox whose text is already the parameter name gets a row to itself; every
                // other control gets a name label to its left.
                if (row is CheckBox chk && chk.Text == p.Name)
                    _dl.AddRow(chk); // чекбоксу не нужен отдельный лейбл
                else
                    _dl.AddRow(new Label { Text = p.Name, VerticalAlignment = VerticalAlignment.Stretch }, row);
                _dl.AddSpace(); // небольшой отступ
            }

            _dl.Add(null); // прижать всё кверху
        }

        /// <summary>
        /// Текст тегов для шапки.
        /// </summary>
        public IEnumerable<string> GetHeaderTags()
        {
            return _node.Step.Params
                .Where(p => !p.IsHidden)
                .Select(p => TagText(p))
                .Where(s => !string.IsNullOrWhiteSpace(s))!;
        }

        /// <summary>
        /// Reads a public property named Value by reflection, so any parameter type that has one
        /// qualifies: NickName n with Value 3 gives "n:3". A missing property or a null value gives
        /// null, which GetHeaderTags drops along with blank strings.
        /// </summary>
        private static string? TagText(IParam p)
        {
            // Параметр со свойством Value даёт "NickName:Value".
            var value = p.GetType().GetProperty("Value")?.GetValue(p);
            if (value is not null) return $"{p.NickName}:{value}";
            return null;
        }
    }
}
