/*
 * Base for project-object forms; it sets the edited object as the data context.
 */
using RenraNex.Projects;

namespace RenraNex.UI.Components.Forms
{
  public abstract class SFObjectForm : BaseForm<IRenraNexObject>
  {
    public SFObjectForm(IRenraNexObject sourceObject) : base(sourceObject)
    {
      DataContext = sourceObject;
    }
  }
}
