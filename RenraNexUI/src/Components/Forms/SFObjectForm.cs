/*
 * Abstract base for object-editing forms; each form's data context starts as the edited object.
 */
using Eto.Forms;
using RenraNex.Projects;

namespace RenraNexUI.Components.Forms
{
    public abstract class SFObjectForm : BaseForm<RenraNexObject>
    {
        public SFObjectForm(RenraNexObject sourceObject) : base(sourceObject)
        {
            this.DataContext = sourceObject;
        }
    }
}
