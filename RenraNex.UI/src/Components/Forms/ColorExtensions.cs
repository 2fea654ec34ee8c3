/*
 * Converts an Eto color, whose channels run from 0 to 1, to a System.Drawing color.
 */
using Eto.Drawing;
using System;

namespace RenraNex.UI.Components.Forms
{
  public static class ColorExtensions
  {
    public static System.Drawing.Color ToSD(this Color c)
    {
      // Each channel is scaled to 0–255 and rounded, so 0.5 becomes 128.
      return System.Drawing.Color.FromArgb((Int32)Math.Round(c.A * 255), (Int32)Math.Round(c.R * 255), (Int32)Math.Round(c.G * 255), (Int32)Math.Round(c.B * 255));
    }
  }
}
