/*
 * Draws one CardTab as a small 28×24 clickable rectangle. It fills with the tab's Fill or
 * ActiveFill color, adds a thin border, and centres the tab's Label in white. A primary-button
 * mouse down runs the tab's OnClick only while the tab is enabled. Disabled tabs are painted with
 * their fill at 0.25 alpha.
 */
using Eto.Drawing;
using Eto.Forms;

namespace RenraNex.UI.Recipes.Eto.Views
{
    public sealed class TabButton : Drawable
    {
        private readonly CardTab _tab;

        public TabButton(CardTab tab)
        {
            _tab = tab;
            Size = new Size(28, 24);
            ToolTip = tab.ToolTip ?? "";
            Cursor = Cursors.Pointer;

            // click handling
            MouseDown += (_, e) =>
            {
                if (_tab.IsEnabled && e.Buttons == MouseButtons.Primary)
                    _tab.OnClick?.Invoke();
            };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.AntiAlias = true;

            var fill = _tab.IsActive ? _tab.ActiveFill : _tab.Fill;
            if (!_tab.IsEnabled)
                fill = new Color(fill, 0.25f);

            // background path (rectangle)
            using (var path = new GraphicsPath())
            {
                
                // Offsetting by half a pixel and shrinking by one keeps the 1-pixel border inside
                // the control's bounds.
                path.AddRectangle(0.5f, 0.5f, Width - 1, Height - 1);
                using (var brush = new SolidBrush(fill))
                    g.FillPath(brush, path);

                // thin border for separation
                using (var pen = new Pen(new Color(fill, 0.6f), 1f))
                    g.DrawPath(pen, path);

                // label (single char/emoji)
                var font = SystemFonts.Label(10);
                var size = g.MeasureString(font, _tab.Label);
                using (var brush = new SolidBrush(Colors.White))
                {
                    // Centres the label. For example, a text 10 wide in the 28-wide button starts
                    // at x = (28 − 10) / 2 = 9.
                    var textPt = new PointF((Width - size.Width) / 2f, (Height - size.Height) / 2f);
                    g.DrawText(font, brush, textPt, _tab.Label);
                }
            }
        }
    }
}
