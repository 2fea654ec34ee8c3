using Eto.Forms;
using RenraNex.Projects;

namespace RenraNex.UI.Components.Forms
{
  /// <summary>
  /// Base Form
  /// </summary>
  public abstract class BaseForm<T> : Panel
  {
    /// <summary>
    /// Gets the object with the values entered in the form
    /// </summary>
    public abstract T GetModifiedObject();

    /// <summary>
    /// Base object data form
    /// </summary>
    public BaseForm(T sourceObject)
    {
      // The source object becomes the data context, so the panel's bindings read from it;
      // GetModifiedObject supplies the edited result.
      DataContext = sourceObject;
    }
  }
}
