/*
 * Holds one row of imported text with its row number and the role chosen for it, which starts as
 * Ignored. Once a column separator is set, Text shows the row split into braced fields. Setting
 * the separator also raises a change for Text, so bound views refresh.
 */
using com.minera.Mvvm.Common;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Import
{
    public class TextImportLine : BaseViewModel
    {
        public enum TextImportLineState
        {
            Ignored,

            Answer,

            Question,

            AnswerAndQuestion
        }

        int _RowNumber;

        string _Text;

        TextImportLineState _State;

        string[] _ColumnSeparator;

        public TextImportLine(int rowNumber, string text)
        {
            _RowNumber = rowNumber;
            _Text = text;
            State = TextImportLineState.Ignored;
        }

        public int RowNumber
        {
            get
            {
                return _RowNumber;
            }
        }

        public string Text
        {
            get
            {
                if (ColumnSeparator != null)
                {
                    string[] splitText = _Text.Split(ColumnSeparator, System.StringSplitOptions.None);

                    // With a tab separator, "a\tb" shows as "{a} {b}". StringSplitOptions.None
                    // keeps empty fields, so "a\t\tb" shows as "{a} {} {b}".
                    return "{" + string.Join("} {", splitText) + "}";
                }

                return _Text;
            }
        }

        public TextImportLineState State
        {
            get
            {
                return _State;
            }
            set
            {
                Set(ref _State, value);
            }
        }

        public string[] ColumnSeparator
        {
            get
            {
                return _ColumnSeparator;
            }
            set
            {
                if (Set(ref _ColumnSeparator, value))
                {
                    // Text is computed and has no setter to raise its own change, so it is raised
                    // here, and only when Set returns true.
                    RaisePropertyChanged(() => Text);
                }
            }
        }
    }
}
