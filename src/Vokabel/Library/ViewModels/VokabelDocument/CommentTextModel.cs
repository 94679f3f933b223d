/*
 * Text model for a word's comment: when it gains focus, it marks the comment column as selected on
 * the document view model, which it reaches through the owning WordViewModel's Parent.
 */
using System.Diagnostics;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument
{
    [DebuggerDisplay("Text = {Text}")]
    public class CommentTextModel : BaseTextModel
    {
        public CommentTextModel(WordViewModel parentModel)
        {
            _Parent = parentModel;
        }

        public CommentTextModel(WordViewModel parentModel, string text)
            : base(text)
        {
            _Parent = parentModel;
        }

        /// <summary>
        /// Only dereferenced when focus is gained, so a null parent goes unnoticed until then.
        /// </summary>
        private WordViewModel _Parent;

        protected override void OnFocusChanged()
        {
            // Losing focus leaves the document's selected column unchanged.
            if (HasFocus)
            {
                _Parent.Parent.SelectedColumn = VokabelDocumentViewModel.ColumnComment;
            }
        }
    }
}
