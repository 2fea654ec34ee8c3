using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenraNexGH.Params
{
    /*
     * GH_PersistentParam implementation that leverages the idea of a global map ID of type Guid 
     * to have easy referencing to named objects in Grasshopper.
     *
     * Creation of items is only possible in a read-only style capacity (at least in the UI)
     */

    public abstract class RenraNexObjectGHPersistentParam<T>
        : GH_PersistentParam<T>
        where T : class, IGH_Goo
    {
        #region Properties + Fields

        /// <summary>
        /// False by default, so the menu entries for picking, setting or managing values are hidden
        /// unless a subclass turns this on.
        /// </summary>
        protected virtual bool AllowReference { get; set; } = false;

        #endregion

        protected RenraNexObjectGHPersistentParam(string name, string nickname, string description, string category, string subcategory)
            : base(name, nickname, description, category, subcategory)
        {
        }

        protected override void Menu_AppendPromptOne(ToolStripDropDown menu)
        {
            if (AllowReference)
            {
                base.Menu_AppendPromptOne(menu);
            }
        }

        protected override void Menu_AppendPromptMore(ToolStripDropDown menu)
        {
            if (AllowReference)
            {
                base.Menu_AppendPromptMore(menu);
            }
        }

        protected override void Menu_AppendManageCollection(ToolStripDropDown menu)
        {
            if (AllowReference)
            {
                base.Menu_AppendManageCollection(menu);
            }
        }

        /// <summary>
        /// We do not have the ability to manually edit our data structures in Grasshopper
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        protected override GH_GetterResult Prompt_Plural(ref List<T> values)
        {
            // Cancelling keeps whatever data was there before, so values can only arrive through
            // wires or saved files.
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// We do not have the ability to manually edit our data structures in Grasshopper
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override GH_GetterResult Prompt_Singular(ref T value)
        {
            return GH_GetterResult.cancel;
        }
    }

}
