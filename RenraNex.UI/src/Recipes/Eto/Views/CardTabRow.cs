using Eto.Forms;

namespace RenraNex.UI.Recipes.Eto.Views;

/// <summary>
/// Defines per-tab row position (header-left/right).
/// </summary>
public enum CardTabRow { HeaderLeft, HeaderRight }
