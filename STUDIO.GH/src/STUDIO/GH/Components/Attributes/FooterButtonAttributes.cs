using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace STUDIO.GH.Components.Attributes;

/// <summary>
/// Component attributes that appends a dynamic clickable button to the bottom of
/// the Grasshopper node. Button contents and visual state update per frame via
/// the supplied state callback.
///
/// Hit-testing is implemented internally so the standard GH click + double-click
/// path doesn't fire when the user clicks the button - doubling the dialog.
/// </summary>
public sealed class FooterButtonAttributes : GH_ComponentAttributes
{

    private const float BtnH = 22f;
    /// <summary>
    /// Total added height is 5 + 22 = 27 canvas units below the body.
    /// </summary>
    private const float SepH = 5f;  

    private readonly Action _onClick;
    private readonly Func<bool> _isValidState;
    private string _validLabel;
    private string _invalidLabel;

    private RectangleF _bodyBounds;
    private RectangleF _btnBounds;

    private bool _captured;

    /// <summary>
    /// Construct the attributes with a callback and a state predicate.
    /// </summary>
    /// <param name="owner">Owning component.</param>
    /// <param name="onClick">Action to invoke when the button is clicked.</param>
    /// <param name="isConfigured">State predicate; normal chrome when true.</param>
    /// <param name="validLabel">Button label when valid.</param>
    /// <param name="invalidLabel">Button label when invalid.</param>
    public FooterButtonAttributes(IGH_Component owner, Action onClick, Func<bool>? isConfigured, string validLabel, string invalidLabel)
        : base(owner)
    {
        _onClick = onClick ?? throw new ArgumentNullException(nameof(onClick));
        _isValidState = isConfigured ?? (() => true);
        _validLabel = validLabel;
        _invalidLabel = invalidLabel;
    }

    /// <inheritdoc />
    protected override void Layout()
    {
        base.Layout();

        // The body rectangle is captured before it is enlarged. Render and double-click handling
        // depend on this.
        _bodyBounds = Bounds;
        Bounds = new RectangleF(
            Bounds.X,
            Bounds.Y,
            Bounds.Width,
            Bounds.Height + SepH + BtnH);

        // The button sits flush with the new bottom. The 5-unit gap lies between the body and the
        // button.
        _btnBounds = new RectangleF(
            Bounds.Left,
            Bounds.Bottom - BtnH,
            Bounds.Width,
            BtnH);
    }

    /// <inheritdoc />
    protected override void Render(GH_Canvas canvas, Graphics g, GH_CanvasChannel channel)
    {
        // The button is drawn on the Objects channel only, so it is not drawn twice across channels.
        // Other channels render the body as normal.
        if (channel == GH_CanvasChannel.Objects)
        {
            // 1. Render with body-only bounds
            var saved = Bounds; // Save the actual bounds

            // The base renderer draws the capsule to Bounds. Without the swap, the body would
            // stretch over the button area.
            Bounds = _bodyBounds; // Temporarily set to body-only 
            base.Render(canvas, g, channel); // Render the component

            // The enlarged Bounds must be restored, or the canvas would hit-test and lay out a
            // shorter node.
            Bounds = saved; // Restore the bounds for layout

            // 2. Render Footer Button
            var isValid = _isValidState(); // Check if component is valid

            var p = isValid
                ? GH_Palette.Normal
                : GH_Palette.Warning;

            var footerButton = GH_Capsule.CreateTextCapsule(
                _btnBounds,
                _btnBounds,
                p,
                isValid
                    ? _validLabel
                    : _invalidLabel,
                3,
                8);

            footerButton.Render(g, Selected, false, false);
            // The capsule holds GDI resources, so it is disposed every frame.
            footerButton.Dispose();
        }
        else base.Render(canvas, g, channel);
    }

    /// <inheritdoc />
    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
        // The hover test is widened by 1 unit on each side, so the hand cursor appears at the
        // edge.
        var locatedOnButton = Inflate(_btnBounds, 1, 1).Contains(e.CanvasLocation);
        if (!_captured && !locatedOnButton)
            return base.RespondToMouseMove(sender, e);
        sender.Cursor = !_captured & locatedOnButton ? Cursors.Hand : Cursors.Default;

        // While the mouse is not captured and is over the button, the move is reported as handled,
        // which keeps the cursor change and ends default handling.
        if (!_captured)
            return GH_ObjectResponse.Handled;

        return GH_ObjectResponse.Capture;
    }

    /// <inheritdoc />
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
        // Only a left press on the button captures the mouse, which keeps later move and up events
        // with this node.
        if (e.Button == MouseButtons.Left && _btnBounds.Contains(e.CanvasLocation))
        {
            _captured = true;
            Owner.OnDisplayExpired(redraw: true);
            return GH_ObjectResponse.Capture;
        }

        // Presses elsewhere are ignored, so normal selection and dragging still work.
        if (!_captured)
        {
            sender.Cursor = Cursors.Default;
            Owner.OnDisplayExpired(redraw: true);
        }

        return GH_ObjectResponse.Ignore;
    }

    /// <inheritdoc />
    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
        if (_captured)
        {
            // This fires only if the release is still over the button. Pressing, dragging off and
            // releasing cancels the click.
            var fire = _btnBounds.Contains(e.CanvasLocation);
            _captured = false;

            if (fire)
            {
                // Fire the callback
                Instances.DocumentEditor?.BeginInvoke(new Action(_onClick));
            }

            sender.Cursor = fire ? Cursors.Hand : Cursors.Default;
            Owner.OnDisplayExpired(redraw: true);
            return GH_ObjectResponse.Release;
        }

        return GH_ObjectResponse.Ignore;
    }


    /// <inheritdoc />
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
        // Intercept double clicks on the node so the dialog is launched only once
        if (_btnBounds.Contains(e.CanvasLocation))
        {
            // The first click on the button has already launched the dialog
            _captured = false;
            return GH_ObjectResponse.Handled;
        }

        if (_bodyBounds.Contains(e.CanvasLocation))
        {
            Instances.DocumentEditor?.BeginInvoke(new Action(_onClick));
            return GH_ObjectResponse.Handled;
        }

        return GH_ObjectResponse.Ignore;
    }

    /// <summary>
    /// RectangleF is a struct, so inflating the copy leaves the caller's rectangle unchanged.
    /// </summary>
    private static RectangleF Inflate(RectangleF r, float dx, float dy)
    {
        r.Inflate(dx, dy);
        return r;
    }
}
