/*
 * Describes one clickable tab or chip on a step card: a fixed id, a label, the row it sits in,
 * enabled and active flags, fills for the normal and active states, a tooltip and an optional
 * click action; every property except Id can change after construction.
 */
using Eto.Drawing;
using RenraNex.UI.Recipes.Core.Steps;
using STUDIO.Core.Utility.Interfaces;
using System;

namespace RenraNex.UI.Recipes.Eto.Views
{
    public sealed class CardTab
    {
        public string Id { get; }
        public string Label { get; set; }
        public bool IsEnabled { get; set; } = true;
        public CardTabRow Row { get; set; }                       // Top or Bottom
        public Color Fill { get; set; } = Color.FromArgb(
            0xF3, 0xF4, 0xF6, 0xFF);                              // light gray
        public Color ActiveFill { get; set; } = Color.FromArgb(
            0x34, 0xA8, 0x53, 0xFF);                              // pass green
        public bool IsActive { get; set; } = false;               // chips can highlight
        public string ToolTip { get; set; }
        public Action OnClick { get; set; }                       // optional

        public CardTab(string id, string label, CardTabRow row)
        {
            Id = id; Label = label; Row = row;
        }
    }
}
