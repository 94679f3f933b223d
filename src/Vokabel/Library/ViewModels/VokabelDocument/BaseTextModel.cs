/*
 * Holds one editable text value and a focus flag for data binding. Each setter goes through the
 * inherited Set and calls an overridable hook only when Set reports a change, so subclasses can
 * react to edits or to focus without touching the bindings.
 */
using com.minera.Mvvm.Common;
using System.Diagnostics;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument
{
    [DebuggerDisplay("Text = {Text}")]
    public class BaseTextModel : BaseViewModel
    {
        public BaseTextModel()
        {
        }

        public BaseTextModel(string text)
        {
            Text = text;
        }

        private string _Text;

        public string Text
        {
            get
            {
                return _Text;
            }

            set
            {
                // OnTextChanged runs only when Set reports that the stored text changed.
                if (Set(ref _Text, value))
                {
                    OnTextChanged();
                }
            }
        }

        protected virtual void OnTextChanged()
        {

        }

        private bool _HasFocus;

        public bool HasFocus
        {
            get
            {
                return _HasFocus;
            }

            set
            {
                // OnFocusChanged fires on both gaining and losing focus; subclasses check HasFocus
                // themselves.
                if (Set(ref _HasFocus, value))
                {
                    OnFocusChanged();
                }
            }
        }

        protected virtual void OnFocusChanged()
        {

        }
    }
}
