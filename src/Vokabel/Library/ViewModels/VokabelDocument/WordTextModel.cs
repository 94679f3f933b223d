/*
 * One synonym entry in one of a word's two language lists, with Language0 choosing the list. The
 * button caption and the add/remove command defer to the parent WordViewModel, which decides by
 * the entry's position whether the button appends a synonym or removes this entry. When it gains
 * focus, it marks its language's column as selected in the document view model.
 */
using com.minera.Mvvm.Common;
using System.Diagnostics;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument
{
    [DebuggerDisplay("Text = {Text}")]
    public class WordTextModel : BaseTextModel
    {
        /// <summary>
        /// True for the first language list, false for the second; fixed at construction and passed
        /// to every parent call so the parent picks the matching list.
        /// </summary>
        private readonly bool Language0;

        private WordViewModel _Parent;

        public WordTextModel(WordViewModel parentModel, bool language0)
        {
            _Parent = parentModel;
            this.Language0 = language0;
        }

        public WordTextModel(WordViewModel parentModel, bool language0, string text)
            : base(text)
        {
            _Parent = parentModel;
            this.Language0 = language0;
        }

        public WordViewModel Parent
        {
            get
            {
                return _Parent;
            }

            private set
            {
                Set(ref _Parent, value);
            }
        }

        public string ButtonText
        {
            get
            {
                // The first entry of a list shows "+" (append a synonym); every later entry shows
                // "-" (remove itself). The caption is recomputed on each read.
                if (_Parent.IsButtonFirst(this, Language0))
                {
                    return "+";
                }
                else
                {
                    return "-";
                }

            }
        }

        private RelayCommand _AddRemoveCommand;

        public RelayCommand AddRemoveCommand
        {
            get
            {
                // Created on first read and reused afterwards.
                return _AddRemoveCommand ?? (_AddRemoveCommand = new RelayCommand(ExecuteCommandAddRemoveCommand));
            }
        }

        private void ExecuteCommandAddRemoveCommand()
        {
            _Parent.OnAddRemoveButton(this, Language0);
        }

        protected override void OnFocusChanged()
        {
            if (HasFocus)
            {
                // The column follows the list this entry belongs to, so focusing any synonym
                // selects its language column.
                if (Language0)
                {
                    _Parent.Parent.SelectedColumn = VokabelDocumentViewModel.ColumnLanguage0Text;
                }
                else
                {
                    _Parent.Parent.SelectedColumn = VokabelDocumentViewModel.ColumnLanguage1Text;
                }
            }
        }
    }
}
