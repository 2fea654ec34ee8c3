/*
 * Eto kit for recipes of tree operations over Member: it offers no preview and edits the recipe
 * with a new CardRecipeView.
 */
using RenraNex.Members;
using RenraNex.UI.Recipes.Core.Kits;
using RenraNex.UI.Recipes.Eto.Kits;
using RenraNex.UI.Recipes.Eto.Views;
using RenraNex.UI.RecipeEditor.Eto;
using STUDIO.Core.DataStructures.Trees.Ops;

namespace RenraNex.UI.Recipes.Eto.Kits
{
    public class MemberTreeEtoKit : EtoRecipeEditorKitBase<ITreeOp<Member>>
    {
        public override IRecipePreview<ITreeOp<Member>>? CreatePreview(IRecipeEditorCoreKit<ITreeOp<Member>> core) => null;

        public override IRecipeEditor<ITreeOp<Member>> CreateEditor(IRecipeEditorCoreKit<ITreeOp<Member>> core)
            => new RecipeEditor.Eto.CardRecipeView<ITreeOp<Member>>();
    }
}
