/*
 * Shows the outcome of a finished quiz: the change in stars and the quiz words sorted by how they
 * were answered. Each word of QuizManager.TotalQuizWords falls into exactly one of three lazily
 * built groups: answered only right, answered wrong at least once, or never answered, judged by
 * its right and wrong counts. AllWords joins the groups in that order and numbers the rows. Each
 * row's Result combines its group with the parity of that number, and WordQuizResultViewModel
 * copies a word's counts and the strings in both languages when it is built.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Result
{
    [DataContract]
    public class QuizResultViewModel : BaseQuizViewModel.BaseQuizViewModel
    {
        /// <summary>
        /// Serialized as part of the data contract; the constructor that takes a quiz fills it
        /// through the private setter.
        /// </summary>
        [DataMember]
        int _StarDiffCount;

        public QuizResultViewModel()
        {
            if (IsInDesignModeStatic)
            {
                // A designer preview value, shown as "-45".
                StarDiffCount = -45;
            }
        }

        /// <summary>
        /// A starDiffCount of 0 makes HasStarDiff false and StarDiffText empty.
        /// </summary>
        public QuizResultViewModel(Models.VokabelCore.Quiz quiz, string bookDocId, int starDiffCount)
            : base(quiz, bookDocId)
        {
            StarDiffCount = starDiffCount;
        }

        /// <summary>
        /// Closes only when the command parameter is null; any non-null parameter leaves the view
        /// open.
        /// </summary>
        protected override void ExecuteCommandClose(object obj)
        {
            if (obj == null)
            {
                Close();
            }
        }

        public int StarDiffCount
        {
            get
            {
                return _StarDiffCount;
            }
            private set
            {
                this.Set<int>(ref _StarDiffCount, value);
            }
        }

        public bool HasStarDiff
        {
            get
            {
                return _StarDiffCount != 0;
            }
        }

        public bool HasPositiveStarDiff
        {
            get
            {
                return _StarDiffCount > 0;
            }
        }

        /// <summary>
        /// Formats the change with an explicit sign: 3 gives "+3", -45 gives "-" followed by 45,
        /// and 0 gives an empty string so nothing is shown.
        /// </summary>
        public string StarDiffText
        {
            get
            {
                if (StarDiffCount > 0)
                {
                    return "+" + StarDiffCount;
                }
                else if (StarDiffCount < 0)
                {
                    return "-" + -StarDiffCount;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Language0 is the quiz's question language and Language1 its answer language; the word
        /// rows use the same order.
        /// </summary>
        public string Language0
        {
            get
            {
                return QuizManager.getQuestionLanguage();
            }
        }

        public string Language1
        {
            get
            {
                return QuizManager.getAnswerLanguage();
            }
        }

        ObservableCollection<WordQuizResultViewModel> _AllRightWords;

        public ObservableCollection<WordQuizResultViewModel> AllRightWords
        {
            get
            {
                // Built once, on the first read, from the quiz state at that moment.
                if (_AllRightWords == null)
                {
                    _AllRightWords = new ObservableCollection<WordQuizResultViewModel>();

                    for (int i = 0; i < QuizManager.TotalQuizWords.Count; i++)
                    {
                        Models.VokabelCore.Quiz.WordStatus wordStatus = QuizManager.TotalQuizWords[i];
                        // A word counts as all right when it has at least one right answer and no
                        // wrong one, for example 2 right and 0 wrong.
                        if (wordStatus.RightAnswers > 0 && wordStatus.WrongAnswers <= 0)
                        {
                            WordQuizResultViewModel wordQuizResult = new WordQuizResultViewModel(QuizManager, i, i);
                            _AllRightWords.Add(wordQuizResult);
                        }
                    }
                }

                return _AllRightWords;
            }
            private set
            {
                this.Set<ObservableCollection<WordQuizResultViewModel>>(ref _AllRightWords, value);
            }
        }

        ObservableCollection<WordQuizResultViewModel> _SomeWrongWords;

        public ObservableCollection<WordQuizResultViewModel> SomeWrongWords
        {
            get
            {
                if (_SomeWrongWords == null)
                {
                    _SomeWrongWords = new ObservableCollection<WordQuizResultViewModel>();

                    for (int i = 0; i < QuizManager.TotalQuizWords.Count; i++)
                    {
                        // Any wrong answer puts the word here, whatever its right answers; for
                        // example, 3 right and 1 wrong lands here.
                        if (QuizManager.TotalQuizWords[i].WrongAnswers > 0)
                        {
                            WordQuizResultViewModel wordQuizResult = new WordQuizResultViewModel(QuizManager, i, i);
                            _SomeWrongWords.Add(wordQuizResult);
                        }
                    }
                }

                return _SomeWrongWords;
            }
            private set
            {
                this.Set<ObservableCollection<WordQuizResultViewModel>>(ref _SomeWrongWords, value);
            }
        }

        ObservableCollection<WordQuizResultViewModel> _NoAnswersWords;

        public ObservableCollection<WordQuizResultViewModel> NoAnswersWords
        {
            get
            {
                if (_NoAnswersWords == null)
                {
                    _NoAnswersWords = new ObservableCollection<WordQuizResultViewModel>();

                    for (int i = 0; i < QuizManager.TotalQuizWords.Count; i++)
                    {
                        Models.VokabelCore.Quiz.WordStatus wordStatus = QuizManager.TotalQuizWords[i];
                        // Holds only words with neither right nor wrong answers; together with the
                        // two other groups, every word lands in exactly one list.
                        if (wordStatus.RightAnswers <= 0 && wordStatus.WrongAnswers <= 0)
                        {
                            WordQuizResultViewModel wordQuizResult = new WordQuizResultViewModel(QuizManager, i, i);
                            _NoAnswersWords.Add(wordQuizResult);
                        }
                    }
                }

                return _NoAnswersWords;
            }
            private set
            {
                this.Set<ObservableCollection<WordQuizResultViewModel>>(ref _NoAnswersWords, value);
            }
        }

        /// <summary>
        /// Builds a new collection on each read, but the items are the cached instances from the
        /// three groups, so their ListIndex is rewritten in place.
        /// </summary>
        public ObservableCollection<WordQuizResultViewModel> AllWords
        {
            get
            {
                ObservableCollection<WordQuizResultViewModel> allWords = new ObservableCollection<WordQuizResultViewModel>();

                foreach (WordQuizResultViewModel wordQuizResult in AllRightWords)
                {
                    allWords.Add(wordQuizResult);
                }

                foreach (WordQuizResultViewModel wordQuizResult in SomeWrongWords)
                {
                    allWords.Add(wordQuizResult);
                }

                foreach (WordQuizResultViewModel wordQuizResult in NoAnswersWords)
                {
                    allWords.Add(wordQuizResult);
                }

                // Numbering follows the joined order; for example, with two right words followed
                // by one wrong word, the wrong word gets index 2.
                for (int i = 0; i < allWords.Count; i++)
                {
                    WordQuizResultViewModel wordQuizResult = allWords[i];
                    wordQuizResult.ListIndex = i;
                }

                return allWords;
            }
        }
    }

    /// <summary>
    /// One result row: a word's right and wrong counts and its strings in both languages, copied
    /// when the row is constructed.
    /// </summary>
    public class WordQuizResultViewModel : BaseViewModel
    {
        /// <summary>
        /// The word's book position, or -1 when the row is built with the parameterless
        /// constructor.
        /// </summary>
        int WordPos;

        ObservableCollection<string> _Language0Strings = new ObservableCollection<string>();

        public ObservableCollection<string> Language0Strings
        {
            get
            {
                return _Language0Strings;
            }

            private set
            {
                Set(ref _Language0Strings, value);
            }
        }

        ObservableCollection<string> _Language1Strings = new ObservableCollection<string>();

        public ObservableCollection<string> Language1Strings
        {
            get
            {
                return _Language1Strings;
            }

            private set
            {
                Set(ref _Language1Strings, value);
            }
        }

        /// <summary>
        /// Joined with line breaks on the first read and then cached; the text is not rebuilt
        /// afterwards.
        /// </summary>
        string _Language0StringsAsParagraph;

        public string Language0StringsAsParagraph
        {
            get
            {
                if (_Language0StringsAsParagraph == null)
                {
                    _Language0StringsAsParagraph = string.Join(Environment.NewLine, _Language0Strings);
                }

                return _Language0StringsAsParagraph;
            }
        }

        string _Language1StringsAsParagraph;

        public string Language1StringsAsParagraph
        {
            get
            {
                if (_Language1StringsAsParagraph == null)
                {
                    _Language1StringsAsParagraph = string.Join(Environment.NewLine, _Language1Strings);
                }

                return _Language1StringsAsParagraph;
            }
        }

        int _RightCount, _WrongCount;

        public int RightCount
        {
            get
            {
                return _RightCount;
            }
        }

        public int WrongCount
        {
            get
            {
                return _WrongCount;
            }
        }

        public int AnswerCount
        {
            get
            {
                return _RightCount + _WrongCount;
            }
        }

        /// <summary>
        /// The percentage of right answers; for example, 3 right and 1 wrong give 75.0. Zero
        /// answers return 0 instead of dividing by zero.
        /// </summary>
        public double RightPercent
        {
            get
            {
                if (AnswerCount == 0)
                {
                    return 0;
                }

                return 100.0 * RightCount / (RightCount + WrongCount);
            }
        }

        /// <summary>
        /// Position in the combined list; it stays 0 until AllWords assigns it.
        /// </summary>
        int _ListIndex = 0;

        public int ListIndex
        {
            get
            {
                return _ListIndex;
            }
            set
            {
                Set(ref _ListIndex, value);
            }
        }

        /// <summary>
        /// Each group has an odd and an even variant, so consecutive list positions can be told
        /// apart.
        /// </summary>
        public enum QuizResultType
        {
            RightOdd,
            RightEven,
            WrongOdd,
            WrongEven,
            UnasweredOdd,
            UnasweredEven
        }

        /// <summary>
        /// Applies the same rules as the grouping in QuizResultViewModel, then picks the variant by
        /// ListIndex parity. A wrong word at index 3 gives WrongOdd, and an unanswered one at index
        /// 4 gives UnasweredEven.
        /// </summary>
        public QuizResultType Result
        {
            get
            {
                if (RightCount > 0 && WrongCount == 0)
                {
                    if (ListIndex % 2 == 0)
                    {
                        return QuizResultType.RightEven;
                    }
                    else
                    {
                        return QuizResultType.RightOdd;
                    }
                }
                else if (WrongCount > 0)
                {
                    if (ListIndex % 2 == 0)
                    {
                        return QuizResultType.WrongEven;
                    }
                    else
                    {
                        return QuizResultType.WrongOdd;
                    }
                }
                else
                {
                    if (ListIndex % 2 == 0)
                    {
                        return QuizResultType.UnasweredEven;
                    }
                    else
                    {
                        return QuizResultType.UnasweredOdd;
                    }
                }
            }
        }

        public WordQuizResultViewModel()
        {
            this.WordPos = -1;
        }

        public WordQuizResultViewModel(Models.VokabelCore.Quiz quiz, int pos, int listIndex)
        {
            // pos indexes TotalQuizWords, and getBookWord is given the same index to look up the
            // book entry.
            Models.VokabelCore.Quiz.WordStatus wordStatus = quiz.TotalQuizWords[pos];

            this.WordPos = wordStatus.BookPosition;
            _RightCount = wordStatus.RightAnswers;
            _WrongCount = wordStatus.WrongAnswers;

            Word word = quiz.getBookWord(pos);
            // Query-language strings become Language0 and answer-language strings become
            // Language1, matching Language0 and Language1 on the result view model.
            string[] language0Strings = word.Words[quiz.LanguageQuery].Words;
            string[] language1Strings = word.Words[quiz.LanguageAnswer].Words;

            foreach (string s in language0Strings)
            {
                _Language0Strings.Add(s);
            }

            foreach (string s in language1Strings)
            {
                _Language1Strings.Add(s);
            }
        }
    }
}
