/*
 * Builds a question-and-answer pair from one import row and stores each side as the string form of
 * a WordUnit. When asked to, it first turns round parentheses into square brackets. The swap is
 * applied to a side only when CanParenthesesBeReplaced finds that side's parentheses balanced and
 * not nested. The values are fixed at construction and exposed read-only.
 */
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Import
{
    public class WordImportSample
    {
        int _RowNumber;

        string _Question;

        string _Answer;

        public WordImportSample(int rowNumber, string question, string answer, bool replaceParenthesesWithBrackets)
        {
            _RowNumber = rowNumber;

            // Each side is checked on its own, so one side can be converted while the other keeps
            // its parentheses.
            if (replaceParenthesesWithBrackets)
            {
                if (CanParenthesesBeReplaced(question))
                {
                    question = ReplaceParenthesesWithBrackets(question);
                }

                if (CanParenthesesBeReplaced(answer))
                {
                    answer = ReplaceParenthesesWithBrackets(answer);
                }
            }

            // Both sides pass through WordUnit and back to a string, so Question and Answer hold
            // WordUnit's string form rather than the raw text.
            _Question = new WordUnit(question).ToString();
            _Answer = new WordUnit(answer).ToString();
        }

        private static string ReplaceParenthesesWithBrackets(string s)
        {
            return s.Replace("(", "[").Replace(")", "]");
        }

        /// <summary>
        /// Accepts only balanced, single-level pairs. "to go (away)" returns true. "a (b (c))"
        /// returns false at the second '(', and "a) b (" returns false at the first ')'. Text
        /// without any parenthesis also returns false, so nothing is replaced.
        /// </summary>
        private static bool CanParenthesesBeReplaced(string s)
        {
            bool isOpen = false;
            bool hasParanthesesFormatingString = false;

            foreach (char c in s)
            {
                if (c == '(')
                {
                    if (isOpen)
                    {
                        return false;
                    }
                    else
                    {
                        isOpen = true;
                        hasParanthesesFormatingString = true;
                    }
                }
                else if (c == ')')
                {
                    if (!isOpen)
                    {
                        return false;
                    }
                    else
                    {
                        isOpen = false;
                    }
                }
            }

            if (isOpen)
            {
                // If the string contains an open paranthesis but no closed one, the string is not valid.
                return false;
            }

            // If the string contains no paranthesis at all, we need not to replace any of them.
            return hasParanthesesFormatingString;
        }

        public int RowNumber
        {
            get
            {
                return _RowNumber;
            }
        }

        public string Question
        {
            get
            {
                return _Question;
            }
        }

        public string Answer
        {
            get
            {
                return _Answer;
            }
        }
    }
}
