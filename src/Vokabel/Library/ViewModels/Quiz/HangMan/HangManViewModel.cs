/*
 * Runs one hangman round per quiz card: each current answer, with comments stripped, becomes a
 * GameLine of letters, and typed guesses reveal matching letters across all lines. A round ends
 * when every letter is visible, which counts as right. It also ends when a guess holds a character
 * that matches nothing and does not complete the answer; that reveals everything and counts as
 * wrong. Either way the lines fade out. CheckFadeOut waits until every line has faded, then builds
 * the next card's lines or, once IsDone, closes with the result. IsFadingOut blocks guesses from
 * the start of a fade until then.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Vokabel.Library.Models;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.BaseQuizViewModel;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Utilities;
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Timers;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.HangMan
{
    [DataContract]
    public class HangManViewModel : BaseQuizViewModel.BaseQuizViewModel, ICheckFadeOutInterface
    {
        #region Fields

        private ObservableCollection<GameLine> _Lines;

        private string[] _CurrentVisibleQuestions;

        private RelayCommand _CommandGuess;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the HangManViewModel class.
        /// </summary>
        public HangManViewModel() : base() { }

        /// <summary>
        /// Initializes a new instance of the HangManViewModel class.
        /// </summary>
        public HangManViewModel(Models.VokabelCore.Quiz quiz, string bookDocId)
            : base(quiz, bookDocId)
        {}

        #endregion

        #region Properties & Methods

        public ObservableCollection<GameLine> Lines 
        {
            get
            {
                // In the designer only, eleven fixed sample lines are shown; otherwise the first
                // read builds the lines from the current answers.
                if(IsInDesignModeStatic && _Lines == null)
                {
                    _Lines = new ObservableCollection<GameLine>();

                    for(int i = 0; i < 10; i++)
                    {
                        _Lines.Add(new GameLine("Hello world", true, this));
                    }

                    _Lines.Add(new GameLine("Hangman is fun!", true, this));
                }

                if (_Lines == null)
                {
                    CreateLines();
                }

                return _Lines;
            }

            set
            {
                Set(ref _Lines, value);
            }
        }

        /// <summary>
        /// Clears and refills the existing collection instead of replacing it, so Lines keeps the
        /// same instance across cards.
        /// </summary>
        private void CreateLines()
        {
            if(_Lines == null)
            {
                _Lines = new ObservableCollection<GameLine>();
            }

            _Lines.Clear();

            foreach (string answer in CurrentAnswers)
            {
                string answerWithoutComments = WordUnit.removeComments(answer);

                _Lines.Add(new GameLine(answerWithoutComments, true, this));
            }

            GameFadeHelper.FadeIn(_Lines);

            // The shown question changes only here, so it stays on the card being played until its
            // lines are rebuilt.
            CurrentVisibleQuestions = CurrentQuestions;

            // An empty Lines also counts as all visible, so a card with no answers is scored right
            // and faded out at once without any guess.
            if (IsAllLettersVisible)
            {
                AnswerRight();
                StartFadeOut();
            }
        }

        public string[] CurrentVisibleQuestions
        {
            get
            {
                if (_CurrentVisibleQuestions == null)
                {
                    _CurrentVisibleQuestions = CurrentQuestions;
                }

                return _CurrentVisibleQuestions;
            }

            set
            {
                Set(ref _CurrentVisibleQuestions, value);
            }
        }

        #region Click commands

        public RelayCommand CommandGuess
        {
            get
            {
                return _CommandGuess
                    ?? (_CommandGuess = new RelayCommand(
                    () =>
                    {
                        Guess(GuessText);
                        GuessText = "";
                    }));
            }
        }

        #endregion

        #region Fade Out

        private bool IsFadingOut;

        private void StartFadeOut()
        {
            IsFadingOut = true;

            foreach (GameLine line in Lines)
            {
                line.StartFadeOut();
            }
        }

        private void ShowAllLetters()
        {
            foreach (GameLine line in Lines)
            {
                line.ShowAllLetters();
            }
        }

        /// <summary>
        /// Returns at the first line not yet faded; only a call that finds every line faded moves
        /// on to the next card or the result.
        /// </summary>
        public void CheckFadeOut()
        {
            foreach (GameLine line in Lines)
            {
                if (!line.IsAllFadedOut)
                {
                    return;
                }
            }

            IsFadingOut = false;

            if (!IsDone)
            {
                CreateLines();
            }
            else
            {
                CloseAndShowResult();
            }
        }

        #endregion

        #region Guess

        /// <summary>
        /// Null input, and any guess made during a fade, is ignored.
        /// </summary>
        private async void Guess(string guess)
        {
            if (IsFadingOut || guess == null)
            {
                return;
            }

            bool isWrong = false;

            AutoClose = false;

            // Whitespace is skipped, and every character is applied even after a miss.
            foreach(char ch in guess)
            {
                if (!char.IsWhiteSpace(ch))
                {
                    if (!Guess(ch))
                    {
                        isWrong = true;
                    }
                }
            }

            // Completion wins over a miss. Example: answer "at" and guess "atx": 'x' matches
            // nothing, but 'a' and 't' complete the line, so the card scores right.
            if (IsAllLettersVisible)
            {
                AnswerRight();
                StartFadeOut();
            }
            else if (isWrong)
            {
                // The full answer is shown before the wrong mark, so the learner sees the solution
                // while AnswerWrong is awaited; further guesses are ignored meanwhile.
                IsFadingOut = true;
                ShowAllLetters();
                await AnswerWrong(true);

                StartFadeOut();
            }
        }

        /// <summary>
        /// Marks every matching letter in every line, not just the first one, and returns true if
        /// any letter matched. A letter that is already answered still matches, so repeating a
        /// revealed letter is not counted wrong.
        /// </summary>
        private bool Guess(char ch)
        {
            bool isCorrect = false;

            foreach (GameLine line in Lines)
            {
                foreach(GameLetter letter in line.Letters)
                {
                    if(ch == letter.Letter)
                    {
                        letter.State = LetterState.Answered;
                        isCorrect = true;
                    }
                    else if(!_CorrectionSettings.CheckCase)
                    {
                        // Reached only when CheckCase is off and the exact comparison failed, so
                        // 'A' reveals 'a'.
                        if (char.ToLower(ch) == char.ToLower(letter.Letter))
                        {
                            letter.State = LetterState.Answered;
                            isCorrect = true;
                        }
                    } 
                }
            }

            return isCorrect;
        }

        #endregion

        public string GuessText
        {
            get { return _GuessText; }
            set
            {
                Set(ref _GuessText, value);
            }
        }
        private string _GuessText;

        /// <summary>
        /// True only if every line reports IsAllVisible, and trivially true when there are no
        /// lines.
        /// </summary>
        public bool IsAllLettersVisible
        {
            get
            {
                foreach(GameLine gameLine in Lines)
                {
                    if (!gameLine.IsAllVisible)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        #endregion
    }

}
