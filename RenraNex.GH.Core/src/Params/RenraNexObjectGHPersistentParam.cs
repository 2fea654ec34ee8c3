using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Projects;
using System.Collections.Generic;
using Grasshopper.GUI;
using Grasshopper;
using System.Windows.Forms;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Provides a generic base class for managing Grasshopper parameters associated with RenraNex objects,
    /// supporting data management, user interaction, and visual rendering functionality within the Grasshopper environment.
    /// </summary>
    /// <typeparam name="T">The type of data stored by the parameter, which must implement the IGH_Goo interface.</typeparam>
    public abstract class RenraNexObjectGHPersistentParam<T> : GH_PersistentParam<T> where T : class, IGH_Goo
    {
        /// <summary>
        /// Gets or sets whether referencing is allowed.
        /// </summary>
        protected virtual bool AllowReference { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenraNexObjectGHPersistentParam{T}"/> class.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="nickname">The short name (nickname) of the parameter.</param>
        /// <param name="description">A description of the parameter.</param>
        /// <param name="category">The Grasshopper category under which this parameter is placed.</param>
        /// <param name="subcategory">The subcategory under which this parameter is placed.</param>
        protected RenraNexObjectGHPersistentParam
            (
                string name,
                string nickname,
                string description,
                string category,
                string subcategory
            ) : base(name, nickname, description, category, subcategory)
        {
            // Intentionally Left Empty
        }

        /// <inheritdoc/>
        protected override void Menu_AppendPromptOne(ToolStripDropDown menu)
        {
            // The Set One menu entry is added only when AllowReference is true. It defaults to
            // false, so derived parameters that do not override it hide the entry.
            if (AllowReference)
            {
                base.Menu_AppendPromptOne(menu);                
            }
        }

        /// <inheritdoc/>
        protected override void Menu_AppendPromptMore(ToolStripDropDown menu)
        {
            // Set Multiple follows the same AllowReference rule as Set One.
            if (AllowReference)
            {
                base.Menu_AppendPromptMore(menu);
            }
        }

        /// <inheritdoc/>
        protected override void Menu_AppendManageCollection(ToolStripDropDown menu)
        {
            // Manage Collection is hidden under the same rule, so stored values cannot be edited
            // from the menu either.
            if (AllowReference)
            {
                base.Menu_AppendManageCollection(menu);
            }
        }

        /// <inheritdoc/>
        protected override GH_GetterResult Prompt_Plural(ref List<T> values)
        {
            // Always cancels, so even with the menu entries shown no values are picked
            // interactively. Data arrives through wires or stored parameter data.
            return GH_GetterResult.cancel;
        }
        
        /// <inheritdoc/>
        protected override GH_GetterResult Prompt_Singular(ref T value)
        {
            // The single-value prompt cancels just like the plural one, leaving the current value
            // unchanged.
            return GH_GetterResult.cancel;
        }
    }
}
