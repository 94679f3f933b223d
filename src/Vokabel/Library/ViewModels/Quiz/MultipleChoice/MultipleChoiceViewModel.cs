/*
 * Deals rounds of a four-button multiple-choice quiz and reacts to the button the user picks. For
 * each round, CreateGame puts the current word's answer on one button and answers of other
 * quizzable book words on the rest, shuffles them and tags the correct button "Right". Unless the
 * setting asks to show all answers, the current word's answer is narrowed to one random synonym.
 * The first read of GuessCommand creates the buttons and deals the first round. A click goes
 * through AnswerAlternative to TestAnswer, which colours the buttons and awaits AnswerAsync, then
 * CheckFadeOut either deals the next round or closes with the result; IsFadingOut, shared by those
 * two methods, blocks further clicks in between.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Utilities.Collection;
using com.minera.Mvvm.Vokabel.Library.Models.Settings;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Utilities;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.MultipleChoice
{
    [DataContract]
    public class MultipleChoiceViewModel : BaseQuizViewModel.BaseQuizViewModel, ICheckFadeOutInterface
    {
        public const int AlternativesCount = 4;

        /// <summary>
        /// Set by TestAnswer and cleared by CheckFadeOut; while it is true, clicks are ignored, so
        /// one round cannot be answered twice during the awaited AnswerAsync.
        /// </summary>
        bool IsFadingOut = false;

        public MultipleChoiceViewModel()
        {

        }

        Random _Random;

        public Random Random
        {
            get
            {
                if (_Random == null)
                {
                    _Random = new Random();
                }

                return _Random;
            }
        }

        public MultipleChoiceViewModel(Models.VokabelCore.Quiz quiz, string bookDocId)
            : base(quiz, bookDocId)
        {
        }

        /// <summary>
        /// Book indexes of quizzable words that are not flagged in the query language.
        /// UpdateBookPositions fills this together with _FlaggedBookPos on the first read of either
        /// property, and neither list is rebuilt afterwards.
        /// </summary>
        List<int> _UnflaggedBookPos;

        public List<int> UnflaggedBookPos
        {
            get
            {
                if (_UnflaggedBookPos == null)
                {
                    UpdateBookPositions();
                }

                return _UnflaggedBookPos;
            }
        }

        List<int> _FlaggedBookPos;

        public List<int> FlaggedBookPos
        {
            get
            {
                if (_FlaggedBookPos == null)
                {
                    UpdateBookPositions();
                }

                return _FlaggedBookPos;
            }
        }

        /// <summary>
        /// Splits the book's quizzable words by their Flagged state in the query language and
        /// stores the word indexes. For example, with words 0..4 where word 1 is not quizzable and
        /// word 3 is flagged, the result is flagged [3] and unflagged [0, 2, 4].
        /// </summary>
        private void UpdateBookPositions()
        {
            _FlaggedBookPos = new List<int>();
            _UnflaggedBookPos = new List<int>();

            Book book = VokabelDocument.Document;

            for (int i = 0; i < book.Words.Count; i++)
            {
                if (book.Words[i].isQuizzable())
                {
                    if (book.Words[i].Words[QuizManager.LanguageQuery].Flagged)
                    {
                        _FlaggedBookPos.Add(i);
                    }
                    else
                    {
                        _UnflaggedBookPos.Add(i);
                    }
                }
            }
        }

        private void CreateGame()
        {
            // The designer preview only fills three buttons with sample text and does not touch
            // the book.
            if (IsInDesignModeStatic)
            {
                GuessCommand[0].Lines = new string[] { "Alfa" };
                GuessCommand[1].Lines = new string[] { "Alfabetet" };
                GuessCommand[2].Lines =  new string[] { "Alfabetat", "Betalare" };
                return;
            }
    
            // Get the answers
            string[] currentAnswers = CurrentAnswers;

            // When there are several correct answers, only one goes on the button unless the
            // setting asks to show all answers. The pick is random among the answers whose entry
            // in mCurrentSynonymResult is false: answers {"a","b","c"} with result
            // {true,false,false} leave {"b","c"}. A null result makes every answer eligible.
            if (currentAnswers.Length > 1
                && _CorrectionSettings.SeveralAnswersSettingMode != CorrectionSettings.SeveralAnswersSetting.OneAnswerEnoughButShowAllAnswers)
            {
                List<string> correctAnswers = new List<string>();

                bool[] correctionResult = QuizManager.mCurrentSynonymResult;

                if (correctionResult == null)
                {
                    correctAnswers.AddRange(currentAnswers);
                }
                else
                {
                    // Positions in correctionResult match positions in currentAnswers, so the
                    // result array must not be longer than the answer list.
                    for (int i = 0; i < correctionResult.Length; i++)
                    {
                        if (!correctionResult[i])
                        {
                            correctAnswers.Add(currentAnswers[i]);
                        }
                    }
                }

                // The correct button is later found by reference comparison, so the new array made
                // here must be the exact object added to nextAnswers.
                currentAnswers = GetRandomWord(correctAnswers.ToArray());
            }

            // Fade out all buttons
            foreach (AnswerAlternative a in GuessCommand)
            {
                // Each button that gets a new answer fades back in through FadeNewText below, so
                // any button left without an answer stays faded out.
                a.ExpectedState = ExpectedGameButtonState.FadedOut;
            }

            // Find all random words in book.
            List<string[]> nextAnswers = new List<string[]>();

            // Add correct answer
            nextAnswers.Add(currentAnswers);

            // Add false answers
            List<int> FlaggedBookPosLeft = new List<int>(FlaggedBookPos);
            // These are working copies, so removing positions while picking distractors leaves the
            // cached position lists intact.
            List<int> UnflaggedBookPosLeft = new List<int>(UnflaggedBookPos);

            // Drops the current word's own position so its answer cannot also appear as a wrong
            // alternative; List.Remove does nothing if the position is absent.
            FlaggedBookPosLeft.Remove(QuizManager.getCurrentWordBookPosition());
            UnflaggedBookPosLeft.Remove(QuizManager.getCurrentWordBookPosition());

            Random r = new Random();

            Book book = VokabelDocument.Document;

            // Picks up to AlternativesCount - 1 wrong answers and stops early when the book runs
            // out of other quizzable words, so a small book yields fewer than four alternatives.
            for (int i = 1; i < AlternativesCount && FlaggedBookPosLeft.Count + UnflaggedBookPosLeft.Count > 0; i++)
            {
                List<int> nextPoses = UnflaggedBookPosLeft;

                // Unflagged words are the default source. A flagged word is drawn with 30%
                // probability while any flagged ones remain, and the flagged list is used whenever
                // no unflagged word is left. The loop condition guarantees the chosen list is not
                // empty.
                if (UnflaggedBookPosLeft.Count <= 0 || (FlaggedBookPosLeft.Count > 0 && r.NextDouble() < 0.3))
                {
                    nextPoses = FlaggedBookPosLeft;
                }

                int pos = r.Next(nextPoses.Count);
                string[] a = book.Words[nextPoses[pos]].Words[QuizManager.LanguageAnswer].Words;
             
                if (a.Length > 1 
                    && _CorrectionSettings.SeveralAnswersSettingMode != CorrectionSettings.SeveralAnswersSetting.OneAnswerEnoughButShowAllAnswers)
                {
                    a = GetRandomWord(a);    
                }

                nextAnswers.Add(a);
                // Removing the used position stops the same word from being offered twice in one
                // round.
                nextPoses.RemoveAt(pos);
            }

            // Suffle order
            ArrayTools.Shuffle(nextAnswers);

            // After the shuffle, the correct button is found by reference equality with
            // currentAnswers rather than by text, so a distractor with identical text is still
            // tagged as wrong.
            for (int i = 0; i < nextAnswers.Count; i++)
            {
                if (nextAnswers[i] == currentAnswers)
                {
                    GuessCommand[i].Tag = "Right";
                }
                else
                {
                    GuessCommand[i].Tag = null;
                }

                GuessCommand[i].FadeNewText(nextAnswers[i]);
            }

            // Buttons beyond the number of dealt answers keep the faded-out state; for example,
            // buttons 2 and 3 stay out when only two answers exist.
            for (int i = nextAnswers.Count; i < AlternativesCount; i++)
            {
                GuessCommand[i].ExpectedState = ExpectedGameButtonState.FadedOut;
            }

            // The visible question is switched only at this point, so it stays in step with the
            // alternatives just dealt.
            CurrentVisibleQuestions = CurrentQuestions;
        }

        /// <summary>
        /// Wraps one randomly chosen entry in a one-element array so it fits the multi-line button
        /// text.
        /// </summary>
        private string[] GetRandomWord(string[] words)
        {
            return new string[] { words[Random.Next(words.Length)] };
        }

        public async void TestAnswer(AnswerAlternative alternative)
        {
            if (IsFadingOut)
            {
                return;
            }

            // Further answers are ignored until the next game is dealt.
            IsFadingOut = true;
            AutoClose = false;

            // Joins the clicked button's lines into one answer string through WordUnit before
            // grading.
            string answer = new WordUnit(alternative.Lines, false).ToString();

            // Set result especially - since we don't exactly wait until we give the result.
            alternative.BackgroundMode = GameButtonBackgroundMode.Wrong;

            // The clicked button was marked Wrong just above. If it is the correct one, this loop
            // overwrites that with Right, so the button tagged Right ends up marked Right
            // whichever button was clicked.
            for (int i = 0; i < GuessCommand.Length; i++)
            {
                if (GuessCommand[i] != null && GuessCommand[i].Tag == "Right")
                {
                    GuessCommand[i].BackgroundMode = GameButtonBackgroundMode.Right;
                }
            }

            // The second argument is true only in the OneAnswerEnoughButShowAllAnswers mode, which
            // is the same mode in which CreateGame puts all answers on one button.
            await AnswerAsync(answer, _CorrectionSettings.SeveralAnswersSettingMode == CorrectionSettings.SeveralAnswersSetting.OneAnswerEnoughButShowAllAnswers);

            // Fade out all buttons
            foreach (AnswerAlternative a in GuessCommand)
            {
                a.ExpectedState = ExpectedGameButtonState.FadedOut;
            }

            // Moves straight on to CheckFadeOut, which clears the click block and then deals the
            // next round or closes.
            StartFadeOut();
        }

        /// <summary>
        /// Maps key text "1" to "4" onto button indexes 0 to 3. Text that is not an integer is
        /// ignored, and the int overload rejects numbers out of range.
        /// </summary>
        public void HandleKeyPress(string s)
        {
            int keyNumber;

            if (int.TryParse(s, out keyNumber))
            {
                HandleKeyPress(keyNumber - 1);
                return;
            }
        }

        /// <summary>
        /// Returns true only when the index is in range and the button is clickable, that is, it
        /// has an action and is neither fading out nor faded out.
        /// </summary>
        public bool HandleKeyPress(int v)
        {
            if (v >= 0 && v < AlternativesCount)
            {
                if (GuessCommand[v].CanExecute())
                {
                    GuessCommand[v].OnCommandAction();
                    return true;
                }
            }

            return false;
        }

        AnswerAlternative[] _GuessCommand;

        public AnswerAlternative[] GuessCommand
        {
            get
            {
                if (_GuessCommand == null)
                {
                    AnswerAlternative[] buttons = new AnswerAlternative[AlternativesCount];

                    for (int i = 0; i < AlternativesCount; i++)
                    {
                        buttons[i] = new AnswerAlternative(this);
                    }

                    if (IsInDesignModeStatic)
                    {
                        buttons[0].Lines = new string[] { "alfa", "beta" };
                        buttons[1].Lines = new string[] { "alfa", "beta" };
                    }

                    // The field must be assigned before CreateGame runs, because CreateGame reads
                    // GuessCommand and would otherwise re-enter this getter without end.
                    _GuessCommand = buttons;
                    CreateGame();
                }

                return _GuessCommand;
            }
            set
            {
                Set(ref _GuessCommand, value);
            }
        }

        string[] _CurrentVisibleQuestions;

        public string[] CurrentVisibleQuestions
        {
            get
            {
                // Until the first game sets it, the visible question falls back to the current
                // question.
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

        private void StartFadeOut()
        {
            CheckFadeOut();
        }

        /// <summary>
        /// Clears the click block before dealing, so the new round's buttons accept input; IsDone
        /// decides between another round and closing with the result.
        /// </summary>
        public void CheckFadeOut()
        {
            IsFadingOut = false;

            if (!IsDone)
            {
                CreateGame();
            }
            else
            {
                CloseAndShowResult();
            }
        }
    }

    /// <summary>
    /// A button that forwards its click to TestAnswer on the owning view model, passing itself so
    /// the clicked alternative can be marked.
    /// </summary>
    public class AnswerAlternative : GameButton
    {
        MultipleChoiceViewModel ViewModel;

        public AnswerAlternative(MultipleChoiceViewModel model)
        {
            this.ViewModel = model;
            // Assigning the action also raises CanExecuteChanged through GameButton, so the button
            // becomes clickable once its state allows it.
            this.OnCommandAction = OnCommand;
        }

        void OnCommand()
        {
            ViewModel.TestAnswer(this);
        }
    }
}
