/*
 * Runs one anagram round per word: CreateGame takes the current answer, orders its letters with
 * AnagramCreator and puts the first five on the GuessCommand buttons while Line shows the target
 * word. Each press reaches put, which checks the pressed letter against the answer letter at
 * mPosition. A match advances and refills that button; a mismatch reveals the word, records a
 * wrong answer and fades everything out. IsFadingOut blocks presses until CheckFadeOut sees Line
 * fully faded and starts the next word or shows the result.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Utilities;
using VokabelCore = com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Anagram
{
    [DataContract]
    public class AnagramViewModel : BaseQuizViewModel.BaseQuizViewModel, Utilities.ICheckFadeOutInterface
    {
        private string EpectedAnswer;
        private string Answer;

        /// <summary>
        /// Permutation of answer indices; button slot k shows Answer[Anagram[k]].
        /// </summary>
        private int[] Anagram;

        /// <summary>
        /// Number of letters answered correctly in the current word, and so the index of the letter
        /// required next.
        /// </summary>
        private int mPosition;
        private bool IsFadingOut;

        public AnagramViewModel()
        {

        }

        public AnagramViewModel(VokabelCore.Quiz quiz, string bookDocId) : base(quiz, bookDocId)
        {

        }

        /// <summary>
        /// Also passed to AnagramCreator as maxDiff, so the window of shown slots matches the
        /// button count.
        /// </summary>
        public const int LetterCount = 5;

        private void CreateGame()
        {
            string[] answers = CurrentAnswers;

            EpectedAnswer = "";

            if (answers.Length > 0)
            {
                EpectedAnswer = VokabelCore.WordUnit.removeComments(answers[CurrentWordAnswerCount]);
            }

            if (EpectedAnswer.Length <= 0)
            {
                // To avoid exception, in case you don't really have 
                // this word in any of the game language.
                EpectedAnswer = " ";
            }

            Answer = EpectedAnswer;

            mPosition = 0;

            // Words of at most five letters are only shuffled; in longer ones value p stays within
            // the first p+5 slots, which the refill in put reveals in turn.
            Anagram = AnagramCreator.createSmartAnagram(Answer.Length, AnagramViewModel.LetterCount);

            // Every button fades out first, and only one button per letter gets new text, so for a
            // three-letter word buttons 3 and 4 stay hidden.
            foreach (AnagramGuessCharacter currChar in GuessCommand)
            {
                currChar.ExpectedState = ExpectedGameButtonState.FadedOut;
            }

            for (int i = 0; i < AnagramViewModel.LetterCount && (i < Anagram.Length); i++)
            {
                string currText = Answer[Anagram[i]].ToString();

                GuessCommand[i].FadeNewText(currText);
            }

            Line = new GameLine(EpectedAnswer, false, this);
            GameFadeHelper.FadeIn(Line);

            CurrentVisibleQuestions = CurrentQuestions;

            if (IsAllLettersVisible == true)
            {
                // This happens when you have the words translated.
                AnswerRight();
                StartFadeOut();
            }
        }

        public enum PutCharResult
        {
            Ok,
            Failed,
            Done
        }

        /// <summary>
        /// Presses are ignored while fading out or after the last letter. The method is async void,
        /// so the awaited wrong-answer path keeps running after the button's command returns.
        /// </summary>
        public async void put(AnagramGuessCharacter guessCharacter)
        {
            if (IsFadingOut == true)
            {
                // Ignore
                return;
            }

            if (mPosition >= Anagram.Length)
            {
                return;
            }

            AutoClose = false;

            // Matching goes by character, not by slot, so when a letter repeats, any button
            // showing it is accepted.
            char charValue = guessCharacter.Text[0];

            char shouldBe = Answer[mPosition];
            if (charValue == shouldBe)
            {
                Line.Letters[mPosition].State = LetterState.Answered;

                mPosition++;

                if (mPosition >= Anagram.Length)
                {
                    AnswerSingleAnswerRight(true);
                    StartFadeOut();
                    guessCharacter.ExpectedState = ExpectedGameButtonState.FadedOut;
                }
                else
                {
                    // After a correct press, the same button takes the next unshown slot,
                    // mPosition+4. For an eight-letter word, reaching mPosition 1 shows slot 5; at
                    // mPosition 4, slot 8 does not exist and the button fades out instead.
                    if ((mPosition + AnagramViewModel.LetterCount - 1) < Anagram.Length)
                    {
                        guessCharacter.FadeNewText(Answer[Anagram[mPosition + AnagramViewModel.LetterCount - 1]].ToString());
                    }
                    else
                    {
                        guessCharacter.ExpectedState = ExpectedGameButtonState.FadedOut;
                    }
                }
            }
            else
            {
                // A wrong press marks the button and the current letter, reveals the whole word
                // and waits for AnswerWrong to finish before fading every button and the line.
                guessCharacter.BackgroundMode = GameButtonBackgroundMode.Wrong;

                Line.Letters[mPosition].State = LetterState.AnsweredWrong;

                ShowAllLetters();
                await AnswerWrong(true);

                foreach (AnagramGuessCharacter currChar in GuessCommand)
                {
                    currChar.ExpectedState = ExpectedGameButtonState.FadedOut;
                }

                StartFadeOut();
            }
        }

        private AnagramGuessCharacter[] _GuessCommand;
        /// <summary>
        /// Created on first read: five buttons wired to this view model, labelled A to E in design
        /// mode.
        /// </summary>
        public AnagramGuessCharacter[] GuessCommand
        {
            get
            {
                if (_GuessCommand == null)
                {
                    var temp = new AnagramGuessCharacter[LetterCount];

                    for (int i = 0; i < LetterCount; i++)
                    {
                        temp[i] = new AnagramGuessCharacter(this);

                        if (SerializableBaseViewModel.IsInDesignModeStatic)
                        {
                            temp[i].Text = ((char)('A' + i)).ToString();
                        }
                    }

                    _GuessCommand = temp;
                }

                return _GuessCommand;
            }

            set
            {
                Set(ref _GuessCommand, value);
            }
        }

        private GameLine _Line;
        /// <summary>
        /// Reading Line while it is null builds the game. CreateGame assigns Line before it reads
        /// IsAllLettersVisible, so that read does not re-enter CreateGame.
        /// </summary>
        public GameLine Line
        {
            get
            {
                if (_Line == null)
                {
                    if (SerializableBaseViewModel.IsInDesignModeStatic)
                    {
                        _Line = new GameLine("Hello world", false, this);
                    }
                }

                if (_Line == null)
                {
                    CreateGame();
                }

                return _Line;
            }

            set
            {
                Set(ref _Line, value);
            }
        }

        /// <summary>
        ///  Hack to avoid binding to _CurrentVisibleQuestions directly.
        /// </summary>
        private string[] _CurrentVisibleQuestions;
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

        public bool IsAllLettersVisible
        {
            get
            {
                if (Line.IsAllVisible == false)
                {
                    return false;
                }

                return true;
            }
        }

        private void StartFadeOut()
        {
            IsFadingOut = true;

            Line.StartFadeOut();
        }

        private void ShowAllLetters()
        {
            Line.ShowAllLetters();
        }

        /// <summary>
        /// Returns at once until Line reports every letter faded out, so presses stay blocked for
        /// the whole fade. Only then does it clear IsFadingOut and move on to the next word, or to
        /// the result when IsDone.
        /// </summary>
        public void CheckFadeOut()
        {
            if (Line.IsAllFadedOut == false)
            {
                return;
            }

            IsFadingOut = false;

            if (IsDone == false)
            {
                CreateGame();
                return;
            }
            else
            {
                CloseAndShowResult();
            }
        }

        /// <summary>
        /// A number string selects a button by its 1-based position, so "3" presses index 2. If
        /// that fails, the first executable button whose text equals s exactly is pressed.
        /// </summary>
        public void HandleKeyPress(string s)
        {
            int value = 0;
            if (int.TryParse(s, out value) == true)
            {
                if (HandleKeyPress(value - 1))
                {
                    return;
                }
            }

            for (int i = 0; i < LetterCount; i++)
            {
                if (GuessCommand[i].CanExecute() && GuessCommand[i].Text == s)
                {
                    GuessCommand[i].OnCommandAction.Invoke();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true only when v names a button that could execute and was pressed; false lets
        /// the string overload try a text match.
        /// </summary>
        public bool HandleKeyPress(int v)
        {
            if (v < 0 || v >= LetterCount)
            {
                return false;
            }

            if (GuessCommand[v].CanExecute())
            {
                GuessCommand[v].OnCommandAction.Invoke();
                return true;
            }

            return false;
        }
    }
}
