/*
 * Panel base keeping its source object as DataContext, with subclasses returning an edited T.
 */
using Eto.Forms;

namespace RenraNexUI.Components.Forms
{
    public abstract class BaseForm<T> : Panel
    {
        public BaseForm(T sourceObject)
        {
            DataContext = sourceObject;
        }

        public abstract T GetModifiedObject();
    }
}
