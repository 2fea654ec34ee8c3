/*
 * Builds a selectable, collapsible card for one step. Its first header row holds an expand button,
 * an editable title and a menu button. A second row holds tab buttons split into left and right
 * groups, and below it a padded panel hosts the caller's body control. The card raises events
 * rather than acting on its own: ExpandToggled asks the owner to set IsExpanded, MenuRequested
 * passes the menu button's screen position, Selected fires on any mouse down, and TitleCommitted
 * reports a rename. SetTabs can be called repeatedly and rebuilds both tab rows from CardTab
 * descriptions.
 */
using System;
using System.Collections.Generic;
using Eto.Drawing;
using Eto.Forms;

namespace RenraNex.UI.Recipes.Eto.Views
{
    public sealed class StepCard : Panel
    {
        // header widgets
        private readonly Button _btnExpand;
        private readonly Label _titleLabel;
        private readonly TextBox _titleEdit;
        private readonly Button _btnMenu;
        private readonly Panel _bodyHost;
        private readonly StackLayout _headerLeftRow;
        private readonly StackLayout _headerRightRow;

        // status
        private bool _isSelected;

        // payload
        public Control Body
        {
            // The body lives inside _bodyHost, so IsExpanded can hide it without touching the
            // caller's control.
            get => _bodyHost.Content;
            set => _bodyHost.Content = value;
        }

        // public API
        public event EventHandler? Selected;
        public event EventHandler? ExpandToggled;
        public event EventHandler<string>? TitleCommitted;   // fires after rename
        public event EventHandler<PointF>? MenuRequested;    // pass click position

        // content
        public string Title
        {
            get => _titleLabel.Text ?? "";
            set
            {
                _titleLabel.Text = value;
                // While the inline editor is open its text is replaced too, so a programmatic
                // rename overwrites anything typed but not yet committed.
                if (_titleEdit.Visible) _titleEdit.Text = value;
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                _bodyHost.Visible = value;
                _btnExpand.Text = value ? "▾" : "▸";
            }
        }
        /// <summary>
        /// Starts true. The constructor also assigns IsExpanded = true at its end so the body
        /// visibility and the arrow glyph are applied.
        /// </summary>
        private bool _isExpanded = true;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Setting the same value returns early, which avoids reassigning the background.
                if (_isSelected == value) return;
                _isSelected = value;
                UpdateSelectionChrome();
            }
        }

        public StepCard()
        {
            Padding = new Padding(0);

            // ----- Header buttons -----
            _btnExpand = new Button { Text = "▾", Width = 28, ToolTip = "Expand/collapse" };
            _titleLabel = new Label { Text = "Step", Font = new Font(SystemFont.Bold, 10) };
            _titleEdit  = new TextBox { Visible = false, Width = 240 };
            _btnMenu    = new Button { Text = "⋯", Width = 28, ToolTip = "More…" };

            // Inline rename on double-click on title area
            _titleLabel.MouseDoubleClick += (_, __) => BeginEdit();
            _titleEdit.KeyDown += (_, e) =>
            {
                if (e.KeyData == Keys.Enter) { CommitEdit(); e.Handled = true; }
                else if (e.KeyData == Keys.Escape) { CancelEdit(); e.Handled = true; }
            };
            // The Visible check stops a second commit. After Enter or Escape the editor is already
            // hidden, so a later focus loss does nothing.
            _titleEdit.LostFocus += (_, __) => { if (_titleEdit.Visible) CommitEdit(); };

            // ----- Header layout (left row, then flex spacer, then tabs right) -----
            _headerLeftRow = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                Spacing = 4
            };


            // Right-hand tabs will be added dynamically via SetTabs(...)
            _headerRightRow = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                Spacing = 4,
                HorizontalContentAlignment = HorizontalAlignment.Right
            };

            // The flex spacer pushes the menu button to the far right, with the expand button and
            // title on the left.
            var header = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                Spacing = 8,
                Padding = new Padding(8, 6, 8, 2),
                Items =
                {
                    _btnExpand,
                    new StackLayout{ Orientation = Orientation.Horizontal, Spacing = 6, Items = { _titleLabel, _titleEdit } },
                    new StackLayoutItem(null, true), // flex spacer
                    _btnMenu
                }
            };

            // single row header with left/right groups and a flex spacer
            var headerRow = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                Padding = new Padding(8, 0, 8, 6),
                Spacing = 8,
                Items =
                {
                    _headerLeftRow,
                    new StackLayoutItem(null, true),      // flex spacer
                    _headerRightRow
                }
            };

            // wire expand/collapse
            _btnExpand.Click += (_, __) => ExpandToggled?.Invoke(this, EventArgs.Empty);

            // menu button: listeners decide the contextual items
            _btnMenu.Click += (_, __) =>
            {
                PointF pt;
                try
                {
                    // If the conversion to screen coordinates throws, listeners receive
                    // PointF.Empty instead of a real position.
                    pt = _btnMenu.PointToScreen(PointF.Empty);
                }
                catch
                {
                    pt = PointF.Empty;
                }
                MenuRequested?.Invoke(this, pt);
            };

            // ----- Body -----
            _bodyHost = new Panel { Padding = new Padding(8, 6, 8, 10) };

            // ----- Main stack: header + body -----
            var col = new DynamicLayout{ Padding = new Padding(0), Spacing = new Size(0,0) };
            // Adding order sets the vertical order: main header, then the tab row, then the body.
            col.Add(header);
            col.Add(headerRow);
            col.Add(_bodyHost);
            Content = col;

            // click-to-select anywhere on card
            MouseDown += (_, __) => Selected?.Invoke(this, EventArgs.Empty);

            // Called directly because _isSelected starts false, and the IsSelected setter would
            // return early for false, so no background would be set.
            UpdateSelectionChrome();

            IsExpanded = true;
        }

        private void UpdateSelectionChrome()
        {
            if (_isSelected)
            {
                BackgroundColor = Color.FromArgb(245, 247, 252, 255);
            }
            else
            {
                BackgroundColor = Colors.White;
            }
                
        }

        private void BeginEdit()
        {
            _titleEdit.Text = _titleLabel.Text ?? "";
            _titleLabel.Visible = false;
            _titleEdit.Visible = true;
            _titleEdit.Focus();
            _titleEdit.SelectAll();
        }

        private void CommitEdit()
        {
            // Surrounding spaces are trimmed, so typing "  Mix  " gives "Mix". An empty or
            // whitespace-only entry keeps the old title, yet TitleCommitted still fires with that
            // unchanged text.
            var newName = _titleEdit.Text?.Trim();
            if (!string.IsNullOrWhiteSpace(newName))
                _titleLabel.Text = newName;

            _titleEdit.Visible = false;
            _titleLabel.Visible = true;
            TitleCommitted?.Invoke(this, _titleLabel.Text ?? "");
        }

        /// <summary>
        /// Cancelling only swaps the widgets back. The label keeps its old text and no event is
        /// raised.
        /// </summary>
        private void CancelEdit()
        {
            _titleEdit.Visible = false;
            _titleLabel.Visible = true;
        }
        
        public void SetTabs(IEnumerable<CardTab> tabs)
        {
            // Both rows are cleared first, so each call replaces the previous tabs instead of
            // adding to them. Passing null leaves both rows empty.
            _headerLeftRow.Items.Clear();
            _headerRightRow.Items.Clear();

            if (tabs is not null)
            {
                foreach (var tab in tabs)
                {
                    var item = new StackLayoutItem(new TabButton(tab), expand: false);
                    // Any Row value other than HeaderLeft lands in the right-aligned group.
                    if (tab.Row == CardTabRow.HeaderLeft)
                        _headerLeftRow.Items.Add(item);
                    else
                        _headerRightRow.Items.Add(item);
                }
            }

            // force relayout
            _headerLeftRow.Invalidate();
            _headerRightRow.Invalidate();
        }
    }
}
