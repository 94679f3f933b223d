/*
 * Runs each kind of quiz from its document command through to the result view and checks answers,
 * scores, dialogs, sounds and star changes. Start runs a start command, takes the quiz view that
 * has just opened and records its close in Closed. AssertResult checks that the quiz has closed
 * and reads the right and wrong totals from the result shown. ShowButtons and FadeOut set the
 * button and letter states that a view would set, and the games move on as those states change.
 * OpenOkDialogs holds a message open, so tests can check what a game does with input while that
 * message is shown.
 */
using System.Linq;
using System.Threading.Tasks;
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Services.Dialog;
using com.minera.Mvvm.Services.Media;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library;
using com.minera.Mvvm.Vokabel.Library.Models.Settings;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Anagram;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.CaptureTheWord;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.FlashCard;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.HangMan;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.MultipleChoice;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.NormalQuiz;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Result;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Utilities;
using Vokabel.Tests.Support;
using Xunit;
using BaseQuizViewModel = com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.BaseQuizViewModel.BaseQuizViewModel;

namespace Vokabel.Tests.Library
{
    public class QuizTests : AppTest
    {
        public QuizTests()
        {
            // With this set before each test, the right and wrong totals asserted below add up to
            // the number of words in the book.
            IoC.Resolve<QuizSettings>().QuizCount = 1;
        }

        T Start<T>(RelayCommand start, string viewType) where T : BaseQuizViewModel
        {
            start.Execute(null);
            T quiz = Views.Last<T>(viewType);
            quiz.OnViewModelClose = () => Closed = true;
            return quiz;
        }

        static void Answer(NormalQuizViewModel quiz, string text)
        {
            quiz.Answer = text;
            quiz.CommandAnswer.Execute(null);
        }

        /// <summary>
        /// The view fades the game's buttons and letters as the view model asks.
        /// </summary>
        static void ShowButtons(GameButton[] buttons)
        {
            foreach (GameButton b in buttons)
            {
                // Any button that is not expected to be faded in is set to faded out.
                b.CurrentState = b.ExpectedState == ExpectedGameButtonState.FadedIn ? CurrentGameButtonState.FadedIn : CurrentGameButtonState.FadedOut;
            }
        }

        static void FadeOut(params GameLine[] lines)
        {
            // The letters are copied to a list first, because fading the last one moves the game
            // to the next word and replaces its lines.
            foreach (GameLetter letter in lines.SelectMany(l => l.Letters).ToList())
            {
                letter.IsFadedOut = true;
            }
        }

        /// <summary>
        /// Keeps each OK dialog open until the learner closes it.
        /// </summary>
        class OpenOkDialogs : TestDialogManager, IDialogManager
        {
            /// <summary>
            /// There is one source per dialog manager, so only the first message is held and Close
            /// can release it only once.
            /// </summary>
            readonly TaskCompletionSource<DialogManagerButton> Shown = new TaskCompletionSource<DialogManagerButton>();

            /// <summary>
            /// This method hides the base one. Because the class lists IDialogManager again, calls
            /// through the interface reach this version, whose task stays pending until Close.
            /// </summary>
            public new Task<DialogManagerButton> OpenOKDialogAsync(string title, string message, string okText, DialogManagerImage image) => Shown.Task;

            public void Close() => Shown.SetResult(DialogManagerButton.OK);
        }

        QuizResultViewModel AssertResult(int right, int wrong)
        {
            Assert.True(Closed);
            QuizResultViewModel result = ResultShown();
            Assert.Equal(new[] { right, wrong }, new[] { result.TotalRightCount, result.TotalErrorCount });
            return result;
        }

        [Fact]
        public void NormalQuizChecksTypedAnswers()
        {
            Open("Haus=house", "Hund=dog * hound", "Maus=mouse");
            NormalQuizViewModel quiz = Start<NormalQuizViewModel>(Doc.CommandStartQuizNormal, ViewTypes.Quiz_Normal);
            // The first question is "Haus", and normal mode shows no hint.
            Assert.Equal("Haus", quiz.CurrentQuestion);
            Assert.Equal("", quiz.PlaceHolderText);

            // "HOUSE!" counts as right despite the case and the '!', "hound" counts as a synonym
            // of "dog", and "cat" is wrong for "mouse".
            Answer(quiz, "HOUSE!");
            Answer(quiz, "hound");
            Answer(quiz, "cat");

            Assert.Equal(new[] { SoundService.TypeOfSound.Right, SoundService.TypeOfSound.Wrong }, Sounds.Played);
            Assert.Equal(2, Dialogs.Messages.Count);
            // The second message names the expected answer, "mouse".
            Assert.Contains("mouse", Dialogs.Messages[1]);
            QuizResultViewModel result = AssertResult(2, 1);
            Assert.Equal(new[] { "house", "dog" }, result.AllRightWords.Select(w => w.Language1Strings[0]));
            Assert.Equal("mouse", result.SomeWrongWords.Single().Language1StringsAsParagraph);
            Assert.Equal(2, result.StarDiffCount);
        }

        [Fact]
        public void LearningModeShowsTheAnswerUntilTyping()
        {
            Open("Haus=house", "Hund=dog");
            NormalQuizViewModel quiz = Start<NormalQuizViewModel>(Doc.CommandStartQuizLearning, ViewTypes.Quiz_Normal);
            // Learning mode shows the expected answer as a placeholder.
            Assert.Equal("house", quiz.PlaceHolderText);
            Assert.True(quiz.IsPlaceHolderTextVisible);

            Answer(quiz, "house");
            Assert.Equal("dog", quiz.PlaceHolderText);
            Assert.True(quiz.IsPlaceHolderTextVisible);
            quiz.Answer = "d";
            // One typed letter hides the placeholder.
            Assert.False(quiz.IsPlaceHolderTextVisible);
            Answer(quiz, "dog");

            AssertResult(2, 0);
        }

        [Fact]
        public void FlashCardsTurnAndAreMarkedRightOrWrong()
        {
            Open("Haus=house", "Hund=dog");
            FlashCardViewModel cards = Start<FlashCardViewModel>(Doc.CommandStartQuizFlashcard, ViewTypes.Quiz_Flashcard);
            Assert.Equal(new[] { "Haus" }, cards.SideAStrings);

            // Turning shows side B, and marking the card right moves to side A of the next card.
            cards.CommandTurn.Execute(null);
            Assert.Equal(FlashCardViewModel.FlashCardState.ShowSideB, cards.State);
            Assert.Equal(new[] { "house" }, cards.SideBStrings);
            cards.CommandSetRight.Execute(null);
            Assert.Equal(FlashCardViewModel.FlashCardState.ShowSideA, cards.State);
            Assert.Equal(new[] { "Hund" }, cards.SideAStrings);
            cards.CommandSetWrong.Execute(null);

            Assert.Empty(Dialogs.Messages);
            AssertResult(1, 1);
        }

        [Fact]
        public void HangmanRevealsGuessedLetters()
        {
            Open("Ochse=ox", "Hund=dog");
            HangManViewModel game = Start<HangManViewModel>(Doc.CommandStartQuizHangman, ViewTypes.Quiz_Hangman);
            GameLine line = game.Lines.Single();

            // "O" shows the first letter of "ox" regardless of case; "x" completes the word, and
            // every letter is then asked to fade out.
            game.GuessText = "O";
            game.CommandGuess.Execute(null);
            Assert.Equal(new[] { true, false }, line.Letters.Select(l => l.IsVisible));
            game.GuessText = "x";
            game.CommandGuess.Execute(null);
            Assert.True(line.Letters.All(l => l.ShouldFadeOut));
            FadeOut(line);
            // Once those letters are faded, the next word, "dog", is in place.
            Assert.Equal("dog", new string(game.Lines.Single().Letters.Select(l => l.Letter).ToArray()));

            game.GuessText = "q";
            // After the miss "q", every letter of "dog" is visible and one message names the word.
            game.CommandGuess.Execute(null);
            Assert.True(game.IsAllLettersVisible);
            FadeOut(game.Lines.ToArray());

            Assert.Contains("dog", Dialogs.Messages.Single());
            AssertResult(1, 1);
        }

        [Fact]
        public void HangmanIgnoresGuessesWhileAMissIsShown()
        {
            Open("Ochse=ox", "Hund=dog");
            HangManViewModel game = Start<HangManViewModel>(Doc.CommandStartQuizHangman, ViewTypes.Quiz_Hangman);
            OpenOkDialogs dialogs = new OpenOkDialogs();
            // The held dialog keeps the miss message open.
            IoC.Register<IDialogManager>(dialogs);

            game.GuessText = "q";
            game.CommandGuess.Execute(null);
            game.GuessText = "o";
            // "o" is a correct letter, but it arrives while the miss is still shown, so no right
            // answer is counted.
            game.CommandGuess.Execute(null);

            Assert.Equal(new[] { 0, 1 }, new[] { game.TotalRightCount, game.TotalErrorCount });
            // Releases the held message.
            dialogs.Close();
        }

        [Fact]
        public void AnagramTakesTheLettersInOrder()
        {
            Open("Ochse=ox", "Hund=dog");
            AnagramViewModel game = Start<AnagramViewModel>(Doc.CommandStartQuizAnagram, ViewTypes.Quiz_Anagram);
            // There is one letter slot per letter of "ox".
            Assert.Equal(2, game.Line.Letters.Count);

            foreach (char c in "ox")
            {
                // Each key press comes after ShowButtons, so the button states match what the game
                // expects.
                ShowButtons(game.GuessCommand);
                game.HandleKeyPress(c.ToString());
            }

            FadeOut(game.Line);
            // For "dog" the game offers exactly its three letters. Pressing "o" while "d" is due
            // marks the first slot wrong.
            Assert.Equal(new[] { "d", "g", "o" }, game.GuessCommand.Where(b => b.ExpectedState == ExpectedGameButtonState.FadedIn).Select(b => b.Text).OrderBy(t => t));
            ShowButtons(game.GuessCommand);
            game.HandleKeyPress("o");
            Assert.Equal(LetterState.AnsweredWrong, game.Line.Letters[0].State);
            FadeOut(game.Line);

            Assert.Single(Dialogs.Messages);
            AssertResult(1, 1);
        }

        [Fact]
        public void MultipleChoiceOffersTheAnswerAmongOthers()
        {
            Open("Haus=house", "Hund=dog", "Maus=mouse");
            MultipleChoiceViewModel game = Start<MultipleChoiceViewModel>(Doc.CommandStartQuizMultipleChoice, ViewTypes.Quiz_Alternatives);

            foreach (bool right in new[] { true, false, true })
            {
                AnswerAlternative[] buttons = game.GuessCommand;
                Assert.Equal(new[] { "dog", "house", "mouse" }, buttons.Where(b => b.ExpectedState == ExpectedGameButtonState.FadedIn).Select(b => b.Text).OrderBy(t => t));
                ShowButtons(buttons);
                // Keys are button numbers counted from 1. The pattern right, wrong, right gives 2
                // right and 1 wrong, with one message for the wrong answer.
                game.HandleKeyPress((1 + System.Array.FindIndex(buttons, b => (b.Tag == "Right") == right)).ToString());
            }

            Assert.Single(Dialogs.Messages);
            AssertResult(2, 1);
        }

        [Fact]
        public void MultipleChoiceTakesOneAnswerWhileTheFirstIsShown()
        {
            Open("Haus=house", "Hund=dog", "Maus=mouse");
            MultipleChoiceViewModel game = Start<MultipleChoiceViewModel>(Doc.CommandStartQuizMultipleChoice, ViewTypes.Quiz_Alternatives);
            OpenOkDialogs dialogs = new OpenOkDialogs();
            IoC.Register<IDialogManager>(dialogs);
            AnswerAlternative[] buttons = game.GuessCommand;
            ShowButtons(buttons);

            // The wrong answer opens the held message, so the right key pressed after it is not
            // counted.
            game.HandleKeyPress((1 + System.Array.FindIndex(buttons, b => b.Tag != "Right")).ToString());
            game.HandleKeyPress((1 + System.Array.FindIndex(buttons, b => b.Tag == "Right")).ToString());

            Assert.Equal(new[] { 0, 1 }, new[] { game.TotalRightCount, game.TotalErrorCount });
            dialogs.Close();
        }

        [Fact]
        public void CaptureTheWordExpectsOnlyAPieceThatIsStillAnAnswer()
        {
            Open("Haus=house", "Hund=dog");
            Quiz quiz = new Quiz(Doc.Document, 1, 0, RequizTypeMode.None, MultipleQuestionShowOrder.Normal, 0, true, QuizOrder.StraightOrder,
                false, IncludeFlagMode.IncludeFlags, 0, CharacterCheckingMode.All, false, null);
            // The game is built directly from a Quiz over the book, so its moving pieces can be
            // set up by hand.
            CaptureTheWordViewModel game = new CaptureTheWordViewModel(quiz, Doc.ObjectId);
            foreach (string text in new[] { "dog", "house" })
            {
                // The piece "dog" was expected in the turn before.
                game.MovingData.Add(new CaptureTheWordViewModel.MovingDataInfo
                    { Text = text, IsExpectedAnswer = text == "dog", MaxXValue = 1000, XVelocity = 100, CreateTime = System.DateTime.UtcNow });
            }

            // The new turn marks the pieces again against the current answer: "dog" loses the mark
            // and "house" gains it.
            game.StartNewTurn();

            Assert.Equal(new[] { false, true }, game.MovingData.Select(m => m.IsExpectedAnswer));
        }

        [Fact]
        public void TheEditorListensOnceAfterTheResultHasBeenShown()
        {
            Open("Haus=house", "Hund=dog");
            // As on the desktop, each window the editor opens takes its activation.
            Views.Opening = () => Doc.OnNavigatedFrom(NavigationFromReason.NewViewOpened);
            // Through Views.Opening, each opened view calls OnNavigatedFrom on the editor.
            FlashCardViewModel cards = Start<FlashCardViewModel>(Doc.CommandStartQuizFlashcard, ViewTypes.Quiz_Flashcard);
            cards.CommandSetRight.Execute(null);
            cards.CommandSetRight.Execute(null);

            AssertResult(2, 0);
            // The result window closes.
            Doc.OnNavigatedTo(NavigationToReason.CurrentViewCreated);

            // After coming back from the result, the editor holds exactly one clipboard listener.
            Assert.Equal(1, Clipboard.Listeners);
        }

        [Fact]
        public void QuizDirectionChosenInTheEditorIsUsedAndKept()
        {
            Open("Haus=house", "Hund=dog");

            // Asking from the second language makes the first question "house".
            Doc.QuizSettings.Language1To0 = true;
            NormalQuizViewModel quiz = Start<NormalQuizViewModel>(Doc.CommandStartQuizNormal, ViewTypes.Quiz_Normal);

            Assert.Equal("house", quiz.CurrentQuestion);
            // A fresh settings object reads the direction back, which shows it was stored.
            QuizSettings restarted = new QuizSettings();
            restarted.ReadSettings();
            Assert.True(restarted.Language1To0);
        }

        [Fact]
        public void ResultStarsRightWordsAndUnstarsWrongOnes()
        {
            // Always includes starred words in the quiz.
            IoC.Resolve<QuizSettings>().IncludeFlagMode = QuizSettings.IncludeFlags.Always;
            Open("!Haus=house", "Hund=dog", "Maus=mouse");
            FlashCardViewModel cards = Start<FlashCardViewModel>(Doc.CommandStartQuizFlashcard, ViewTypes.Quiz_Flashcard);

            cards.CommandSetWrong.Execute(null);
            cards.CommandSetRight.Execute(null);
            cards.CommandSetRight.Execute(null);

            // A wrong answer on "Haus" removes its star, and right answers on "Hund" and "Maus"
            // star them.
            Assert.Equal(1, ResultShown().StarDiffCount);
            Assert.Equal(new[] { "Haus=house", "!Hund=dog", "!Maus=mouse" }, DocWords());
            Assert.True(Doc.Words[1].Language0Flagged);
        }
    }
}
