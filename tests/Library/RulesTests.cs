/*
 * Checks the quiz and word-book rules on the library types directly. Two helpers build the inputs:
 * Words turns "question=answer" specs into a Book, and NewQuiz wraps that book in a Quiz whose
 * settings are fixed except for requiz, all-answers, flag mode and word list. Each quiz test feeds
 * answers in order through answer and then reads the counters, current question or word lists that
 * the quiz exposes. The other tests cover string comparison, synonym splitting, file reading and
 * the writer on a fixed-size stream; only the corrupt-file test also uses the open document.
 */
using System.Linq;
using System.Text;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using Vokabel.Tests.Support;
using Xunit;
using Result = com.minera.Mvvm.Vokabel.Library.Models.VokabelCore.Quiz.AnswerResult;

namespace Vokabel.Tests.Library
{
    public class RulesTests : AppTest
    {
        /// <summary>
        /// Each spec is split at '=' and only parts 0 and 1 are used, so a spec without '=' makes
        /// p[1] throw IndexOutOfRangeException. A leading "!" is stripped from the question and
        /// passed as addWord's third argument; for example "!a=1" becomes addWord("a", "1", true,
        /// false, "").
        /// </summary>
        static Book Words(params string[] specs)
        {
            Book book = new Book();
            foreach (string[] p in specs.Select(s => s.Split('=')))
            {
                book.addWord(p[0].TrimStart('!'), p[1], p[0].StartsWith("!"), false, "");
            }

            return book;
        }

        /// <summary>
        /// Passes QuizOrder.StraightOrder, so words are asked in book order. The quiz tests below
        /// depend on that when they give the answers for x, y and z in turn.
        /// </summary>
        static Quiz NewQuiz(Book book, RequizTypeMode requiz = RequizTypeMode.None, int requizCount = 0, bool allRequired = false,
            IncludeFlagMode flags = IncludeFlagMode.IncludeFlags, int[] wordList = null)
            => new Quiz(book, 1, 0, requiz, MultipleQuestionShowOrder.Normal, requizCount, true, QuizOrder.StraightOrder,
                allRequired, flags, 0, CharacterCheckingMode.LetterAndSpaces, false, wordList);

        /// <summary>
        /// The rows show the following: case only matters when checkCase is true. All keeps the
        /// hyphen, so "a-b" differs from "ab". OnlyLetters drops the hyphen, the space and "!".
        /// LetterAndSpaces keeps the space. Even under All, a bracketed comment is removed and runs
        /// of spaces collapse, so " to  go away" still matches.
        /// </summary>
        [Theory]
        [InlineData("House", "house", false, CharacterCheckingMode.All, true)]
        [InlineData("House", "house", true, CharacterCheckingMode.All, false)]
        [InlineData("a-b", "ab", false, CharacterCheckingMode.All, false)]
        [InlineData("a-b c!", "abc", false, CharacterCheckingMode.OnlyLetters, true)]
        [InlineData("a-b c!", "ab c", false, CharacterCheckingMode.LetterAndSpaces, true)]
        [InlineData("to go [irr.] away", " to  go away", false, CharacterCheckingMode.All, true)]
        public void AnswersAreComparedByTheCorrectionSettings(string a, string b, bool checkCase, CharacterCheckingMode mode, bool same)
        {
            Assert.Equal(same, Quiz.compareStrings(a, b, checkCase, mode));
        }

        [Fact]
        public void AnswerMayGiveSomeOrAllSynonyms()
        {
            Quiz quiz = NewQuiz(Words("x=a * b", "y=c * d", "z=e"));

            // The synonyms may be given in any order and case. This answer fills x, the next one y
            // and the last one z.
            Assert.Equal(Result.AllRight, quiz.answer("B * a"));
            // One of the two synonyms of y counts as SomeRight.
            Assert.Equal(Result.SomeRight, quiz.answer("d"));
            // "e" is right for z, but the added wrong "f" makes the whole answer Wrong.
            Assert.Equal(Result.Wrong, quiz.answer("e * f"));
            // SomeRight is counted as right, so the three answers give 2 right and 1 error.
            Assert.Equal(new[] { 2, 1 }, new[] { quiz.RightCount, quiz.ErrorCount });
            Assert.True(quiz.allQuizIsDone());
        }

        [Fact]
        public void AllAnswersRequiredWaitsForEverySynonym()
        {
            Quiz quiz = NewQuiz(Words("x=a * b", "y=c * d"), allRequired: true);

            // With allRequired, a single synonym only returns NeedMoreAnswers, and the quiz keeps
            // the missing ones pending.
            Assert.Equal(Result.NeedMoreAnswers, quiz.answer("a"));
            Assert.Equal(new[] { "b" }, quiz.getCurrentPendingAnswers());
            // Nothing is scored until the last synonym arrives.
            Assert.Equal(0, quiz.RightCount);
            Assert.Equal(Result.AllRight, quiz.answer("b"));
            // With true as the second argument, the partial answer "c" for y is scored Wrong at
            // once.
            Assert.Equal(Result.Wrong, quiz.answer("c", true));
            Assert.Equal(new[] { 1, 1 }, new[] { quiz.RightCount, quiz.ErrorCount });
        }

        [Fact]
        public void RequizImmediatelyAsksAWrongWordAgain()
        {
            Quiz quiz = NewQuiz(Words("x=a", "y=b"), RequizTypeMode.Immediately);

            // "b" is wrong for x. In Immediately mode, x comes back before y is asked.
            quiz.answer("b");
            Assert.Equal("x", quiz.getCurrentQuestion().ToString());
            quiz.answer("a");
            Assert.Equal("y", quiz.getCurrentQuestion().ToString());
        }

        [Fact]
        public void RequizAfterQuizAsksTheWrongWordsUpToItsCount()
        {
            Quiz quiz = NewQuiz(Words("x=a", "y=b", "z=c"), RequizTypeMode.AfterQuiz, 2);

            // The answers trace as follows: x wrong, y right, z wrong. The main pass then ends and
            // the requiz holds book positions 0 and 2.
            quiz.answer("-");
            quiz.answer("b");
            quiz.answer("-");
            Assert.Equal(QuizMode.RunningRequiz, quiz.CurrentQuizType);
            Assert.Equal(new[] { 0, 2 }, quiz.QuizWords);
            // x is now right and leaves the requiz, while z stays after another wrong answer.
            quiz.answer("a");
            quiz.answer("-");
            Assert.Equal(new[] { 2 }, quiz.QuizWords);
            // This is z's third wrong answer. It ends the quiz because the requiz count of 2 has
            // been used up.
            quiz.answer("-");

            Assert.True(quiz.allQuizIsDone());
            // Words with no wrong answers are filtered out, so only x (1) and z (3) remain; y had
            // none.
            Assert.Equal(new[] { 1, 3 }, quiz.TotalQuizWords.Select(w => w.WrongAnswers).Where(n => n > 0));
        }

        /// <summary>
        /// Positions 0 and 2 are the "!" words. A chosen word list made only of those two keeps
        /// both even under ExcludeFlags, while the list "0 1" loses the flagged 0.
        /// </summary>
        [Theory]
        [InlineData(IncludeFlagMode.IncludeFlags, null, "0 1 2 3")]
        [InlineData(IncludeFlagMode.ExcludeFlags, null, "1 3")]
        [InlineData(IncludeFlagMode.RandomFlags, null, "1 3")]
        [InlineData(IncludeFlagMode.ExcludeFlags, "0 2", "0 2")]
        [InlineData(IncludeFlagMode.ExcludeFlags, "0 1", "1")]
        public void StarredWordsAreChosenByTheFlagMode(IncludeFlagMode mode, string chosen, string expected)
        {
            // When no row text is given, chosen is null, so wordList stays null and the whole book
            // is used.
            Quiz quiz = NewQuiz(Words("!a=1", "b=2", "!c=3", "d=4"), flags: mode, wordList: chosen?.Split(' ').Select(int.Parse).ToArray());

            Assert.Equal(expected, string.Join(" ", quiz.TotalQuizWords.Select(w => w.BookPosition)));
        }

        [Fact]
        public void WordUnitsSplitSynonymsAndSkipComments()
        {
            // The line break separates synonyms, the empty entry between "*  *" is dropped, and
            // the tab plus spaces collapse into one space, which gives "c d".
            WordUnit unit = new WordUnit("a\r\nb *  * c\t  d");

            Assert.Equal(new[] { "a", "b", "c d" }, unit.Words);
            Assert.Equal("a * b * c d", unit.ToString());
            Assert.Equal("to go away", WordUnit.removeComments("to go [irregular] away"));
            // A "[" without a closing bracket is left as it is.
            Assert.Equal("a [b", WordUnit.removeComments("a [b"));
            // A unit made only of comments cannot be quizzed. A word whose answer still has one
            // real synonym can.
            Assert.False(new WordUnit("[note] * [more]").isQuizzable());
            Assert.True(new Word("x", "[note] * y").isQuizzable());
            // Word 0, whose answer is only a comment, is left out of the quiz.
            Assert.Equal(new[] { 1 }, NewQuiz(Words("x=[note]", "y=b")).TotalQuizWords.Select(w => w.BookPosition));
        }

        [Fact]
        public void CorruptFilesAreReadAsFarAsTheyGo()
        {
            Book book = new Book();
            // The byte stream stops partway through the word data. ReadFile still reports the
            // version it read and keeps the words it got, with the cut-off second word ending up
            // with an empty answer.
            int version = book.ReadFile(Encoding.UTF8.GetBytes("VOKABEL 2.3\nAnna\n\nde\nen\nmany\nx\n\n0\n\n\n11\na\n1\nnote\n1\nb"));

            Assert.Equal(Book.Vokabel23, version);
            Assert.Equal(new[] { "!a=1=note", "!b=" }, book.Words.Select(Spec));
            // Empty input returns BadFile rather than throwing.
            Assert.Equal(Book.BadFile, new Book().ReadFile(new byte[0]));

            Open("Haus=house");
            // Opening a missing file shows exactly one message that names it and leaves the open
            // document's words as they were.
            Doc.OpenFile(new TestFileReference(System.IO.Path.Combine(Folder, "missing.gls")));
            Assert.Contains("missing.gls", Dialogs.Messages.Single());
            Assert.Equal(new[] { "Haus=house" }, DocWords());
        }

        [Fact]
        public void WritingTellsWhenTheTextDoesNotFit()
        {
            // A MemoryStream over a fixed array cannot grow past 4 bytes.
            UnicodeWriter writer = new UnicodeWriter(new System.IO.MemoryStream(new byte[4]));
            writer.writeLine("Haus");

            // The exception comes on close, not on writeLine, so the written text reaches the
            // stream only when the writer is closed.
            Assert.Throws<System.NotSupportedException>(() => writer.close());
        }
    }
}
