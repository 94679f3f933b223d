/*
 * Runs a vocabulary quiz over a book. The first constructor picks the words once into
 * TotalQuizWords. Each round, nextQuiz copies their book positions into QuizWords in forward,
 * backward or shuffled order. answer grades typed text against the answer-language synonyms,
 * updates the counters and the per-word tallies, and moves on through nextWord, which calls
 * nextQuiz when the round ends. Wrong words are either asked again at once or collected in
 * BadAnswerList for requiz rounds. The whole state can be written with serialize and restored with
 * the reader constructor; the two must read and write fields in the same order. Afterwards the
 * flag helpers compare the tallies with the book's flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.minera.Mvvm.Utilities.ByteData;
using com.minera.Mvvm.Utilities.Collection;

namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    public class Quiz
    {
        /// <summary>
        /// Per-word answer tally. Ordering is by BookPosition alone, so Sort puts the list back
        /// into book order.
        /// </summary>
        public class WordStatus : IComparable<WordStatus>
        {
            public readonly int BookPosition;
            public int RightAnswers;
            public int WrongAnswers;

            public int TotalAnswers
            {
                get
                {
                    return RightAnswers + WrongAnswers;
                }
            }

            public WordStatus(int bookPosition)
            {
                BookPosition = bookPosition;
            }

            /// <summary>
            /// Reads the three Int32 values in the same order that serialize writes them.
            /// </summary>
            public WordStatus(ByteDataReader reader)
            {
                BookPosition = reader.ReadInt32();
                RightAnswers = reader.ReadInt32();
                WrongAnswers = reader.ReadInt32();
            }

            public void serialize(com.minera.Mvvm.Utilities.ByteData.ByteDataWriter writer)
            {
                writer.Add(BookPosition);
                writer.Add(RightAnswers);
                writer.Add(WrongAnswers);
            }

            public int CompareTo(WordStatus another)
            {
                if (this.BookPosition < another.BookPosition)
                    return -1;

                if (this.BookPosition > another.BookPosition)
                    return 1;

                return 0; // Equal
            }
        } // Class

        /// <summary>
        /// NeedMoreAnswers is returned when AllAnswerRequried is set and only some synonyms
        /// matched. In that case no counter or position changes.
        /// </summary>
        public enum AnswerResult 
        {
            Wrong,
            AllRight,
            SomeRight,
            NeedMoreAnswers
        }
            #region Private and protected variables

        #region Read-only

        public readonly RequizTypeMode RequizType;
        public readonly MultipleQuestionShowOrder MultipleQuestionShowOrderMode;
        public readonly CharacterCheckingMode CharacterChecking;
        public readonly bool CheckCasing;
        public readonly int QuizCount;
        public readonly int RequizCount;
        public readonly int LanguageQuery;
        public readonly int LanguageAnswer;
        public readonly QuizOrder Order;
        public readonly bool AllAnswerRequried;
        private Book mBook;

        #endregion Read-only

        #region Properties

        public int ErrorCount;
        public int RightCount;
        public QuizMode CurrentQuizType;
        public int CurrentQuiz;
        public bool AllQuizzesIsDone;
        public int CurrentRequiz;
        public int CurrentWordQuizPosition;
        public List<WordStatus> TotalQuizWords = new List<WordStatus>();
        public List<int> QuizWords = new List<int>();
        public List<int> BadAnswerList = new List<int>();
        /// <summary>
        /// Base for seeding the synonym shuffle in UpdateCurrentQuestion. Because it is serialized,
        /// a restored quiz shows the same order at the same position.
        /// </summary>
        private long RandomSeed; // When showing multiple quesitos.

        /// <summary>
        /// Null until first read through CurrentQuestion; rebuilt by UpdateCurrentQuestion on every
        /// move to a new word or round.
        /// </summary>
        private WordUnit _CurrentQuestion; // The cached value.

        #endregion Properties

        #region Multiple answers

        /// <summary>
        /// One entry per answer synonym, marking which were matched. It survives across
        /// NeedMoreAnswers calls, so partial answers add up, and it is set back to null once the
        /// word is graded.
        /// </summary>
        public bool[] mCurrentSynonymResult;
        /// <summary>
        /// Cleared at the start of answer, so the pending list is recomputed after each attempt.
        /// </summary>
        string[] mCachedPendingAnswers;

        #endregion
        #endregion Private and protected variables

        /**
         * Quiz is contructed from the information given in the parameters.
         */
        public Quiz(Book book, int quizcount, int maxWordCount, RequizTypeMode requiztype, MultipleQuestionShowOrder multipleQuestionShowOrder, int requizcount, bool lang1tolang2, QuizOrder order, 
            bool allAnswerRequried, IncludeFlagMode flagsettings, int includeFlagPercent, CharacterCheckingMode charCheckMode, bool checkCasing, int[] wordList)
        {
            this.CharacterChecking = charCheckMode;
            this.CheckCasing = checkCasing;

            mBook = book;
            QuizCount = quizcount;
            RequizCount = requizcount;
            RequizType = requiztype;
            MultipleQuestionShowOrderMode = multipleQuestionShowOrder;
            Order = order;
            AllAnswerRequried = allAnswerRequried;

            // Clock ticks give a different synonym order per quiz.
            RandomSeed = DateTime.Now.Ticks;

            if (lang1tolang2)
            {
                LanguageQuery = 0;
                LanguageAnswer = 1;
            }
            else
            {
                LanguageQuery = 1;
                LanguageAnswer = 0;
            }

            // We always want some flagged words, if there are any.
            if (flagsettings != IncludeFlagMode.IncludeFlags)
            {
                // A book whose every word is flagged in the query language would otherwise leave
                // only the fallback below. The same applies to a supplied subset in which all
                // words are flagged.
                if((book.GetWordCount() == book.GetFlagCount(LanguageQuery)))
                    flagsettings = IncludeFlagMode.IncludeFlags;
                else  if (wordList != null && book.isAllWordsFlagged(wordList, LanguageQuery)) // Only words of the chosen subset is flagged.
                    flagsettings = IncludeFlagMode.IncludeFlags; // Include them, then.                    
            }

            if (wordList != null)
            {
                // Make sure that all the words has a word in the query language.
                List<int> newWordList = new List<int>();

                foreach (int wordNbr in wordList)
                {
                    // Drops indexes outside the book and words that are not quizzable. If none
                    // survive, the list becomes null and the whole book is used instead.
                    if (wordNbr >= 0 && wordNbr < book.Words.Count && book.Words[wordNbr].isQuizzable())
                    {
                        newWordList.Add(wordNbr);
                    }
                }

                if (newWordList.Count > 0)
                {
                    wordList = newWordList.ToArray();
                }
                else
                {
                    wordList = null;
                }
            }

            // If no wordlist is supplied, we make a wordlist with all words having
            // a value in the query language.
            if (wordList == null || wordList.Length == 0)
            {
                List<int> newWordList = new List<int>();

                for (int i = 0; i < book.Words.Count; i++)
                {
                    if (!book.Words[i].isQuizzable())
                        continue;

                    newWordList.Add(i);
                }

                wordList = newWordList.ToArray();
            }

            // Used only for the random inclusion of flagged words.
            Random rand = new Random();

            // If no limit is set, or we have less than the maximum number of words in the list, use
            // them all.
            if (maxWordCount <= 0 || maxWordCount >= wordList.Length)
            {
                // Zero or less means no limit; for example, a 30-word list with maxWordCount 0
                // gives a limit of 30.
                maxWordCount = wordList.Length;
            }

            List<WordStatus> includeFlaggedWords = new List<WordStatus>();

            // Unflagged words are taken in list order. Outside random order, the loop stops at the
            // limit, so the first words win. In random order, all unflagged words are collected,
            // then shuffled and trimmed below.
            for (int i = 0; i < wordList.Length; i++)
            {
                int index = wordList[i];

                if (!book.Words[index].Words[LanguageQuery].Flagged)
                {
                    // Add not flagged words. But only as many as needed.
                    TotalQuizWords.Add(new WordStatus(index));

                    if (TotalQuizWords.Count >= maxWordCount && Order != QuizOrder.RandomOrder)
                        break;
                }
                else
                {
                    // Only use some of flagged words according to rate
                    if (flagsettings == IncludeFlagMode.IncludeFlags || (flagsettings == IncludeFlagMode.RandomFlags && rand.Next(101) < includeFlagPercent))
                    {
                        includeFlaggedWords.Add(new WordStatus(index));
                    }
                }
            }

            // When there are no unflagged words, every listed word is used regardless of flag,
            // again up to the limit.
            if (TotalQuizWords.Count <= 0)
            {
                // Add as many words as are availible.
                for (int i = 0; i < wordList.Length; i++)
                {
                    int index = wordList[i];

                    TotalQuizWords.Add(new WordStatus(index));

                    if (TotalQuizWords.Count >= maxWordCount && Order != QuizOrder.RandomOrder)
                        break;
                }
            }

            // For example, 50 unflagged words with a limit of 20 leave 20 picked at random.
            if (TotalQuizWords.Count > maxWordCount && Order == QuizOrder.RandomOrder)
            {
                TotalQuizWords.Shuffle();
                List<WordStatus> newTotalQuizWords = TotalQuizWords.GetRange(0, maxWordCount);
                TotalQuizWords = new List<WordStatus>();
                TotalQuizWords.AddRange(newTotalQuizWords);
            }
            
            // If there are some room for words, then include some flagged words.
            if (TotalQuizWords.Count < maxWordCount && includeFlaggedWords.Count > 0)
            {
                includeFlaggedWords.Shuffle();

                while (TotalQuizWords.Count < maxWordCount && includeFlaggedWords.Count > 0)
                {
                    TotalQuizWords.Add(includeFlaggedWords[includeFlaggedWords.Count - 1]);
                    includeFlaggedWords.RemoveAt(includeFlaggedWords.Count - 1);
                }

                TotalQuizWords.Sort();
            }
                
            // Starting at -1 lets nextQuiz step to round 0 and build the first QuizWords. With
            // QuizCount 0 or less, the quiz ends at once, because 0 >= QuizCount.
            CurrentQuiz = -1;
            nextQuiz();
        }

        /// <summary>
        /// Restores a quiz in exactly the order serialize writes it. The book itself is not stored
        /// and must be supplied.
        /// </summary>
        public Quiz(ByteDataReader reader, Book book)
        {
            mBook = book;

            RequizType = (RequizTypeMode)reader.ReadInt32();
            MultipleQuestionShowOrderMode = (MultipleQuestionShowOrder)reader.ReadInt32();
            CharacterChecking = (CharacterCheckingMode)reader.ReadInt32();
            CheckCasing = reader.ReadBool();
            QuizCount = reader.ReadInt32();
            RequizCount = reader.ReadInt32();
            LanguageQuery = reader.ReadInt32();
            LanguageAnswer = reader.ReadInt32();
            Order = (QuizOrder)reader.ReadInt32();
            AllAnswerRequried = reader.ReadBool();

            ErrorCount = reader.ReadInt32();
            RightCount = reader.ReadInt32();

            // serialize writes 0 for a null array; both 0 and negative lengths come back as null.
            int lenght = reader.ReadInt32();

            if (lenght <= 0)
            {
                mCurrentSynonymResult = null;
            }
            else
            {
                mCurrentSynonymResult = new bool[lenght];

                for (int i = 0; i < mCurrentSynonymResult.Length; i++)
                {
                    mCurrentSynonymResult[i] = reader.ReadBool();
                }
            }

            CurrentQuizType = (QuizMode)reader.ReadInt32();
            CurrentQuiz = reader.ReadInt32();
            AllQuizzesIsDone = reader.ReadBool();
            CurrentRequiz = reader.ReadInt32();
            CurrentWordQuizPosition = reader.ReadInt32();

            int cnt = reader.ReadInt32();

            for (int i = 0; i < cnt; i++)
                TotalQuizWords.Add(new WordStatus(reader));

            cnt = reader.ReadInt32();

            for (int i = 0; i < cnt; i++)
                QuizWords.Add(reader.ReadInt32());

            cnt = reader.ReadInt32();

            for (int i = 0; i < cnt; i++)
                BadAnswerList.Add(reader.ReadInt32());

            // The seed is stored as unsigned and cast back, which keeps the same 64 bits.
            RandomSeed = (long)reader.ReadUInt64();
        }

        /// <summary>
        /// Field order here must stay in step with the reading constructor. Each list is written as
        /// its count followed by its items.
        /// </summary>
        public void serialize(ByteDataWriter writer)
        {
            writer.Add(RequizType);
            writer.Add(MultipleQuestionShowOrderMode);
            writer.Add(CharacterChecking);
            writer.Add(CheckCasing);
            writer.Add(QuizCount);
            writer.Add(RequizCount);
            writer.Add(LanguageQuery);
            writer.Add(LanguageAnswer);
            writer.Add(Order);
            writer.Add(AllAnswerRequried);

            writer.Add(ErrorCount);
            writer.Add(RightCount);

            if (mCurrentSynonymResult == null)
            {
                writer.Add(0);
            }
            else
            {
                writer.Add(mCurrentSynonymResult.Length);

                for (int i = 0; i < mCurrentSynonymResult.Length; i++)
                {
                    writer.Add(mCurrentSynonymResult[i]);
                }
            }

            writer.Add(CurrentQuizType);
            writer.Add(CurrentQuiz);
            writer.Add(AllQuizzesIsDone);
            
            writer.Add(CurrentRequiz);
            writer.Add(CurrentWordQuizPosition);
            
            writer.Add(TotalQuizWords.Count);
            for (int i = 0; i < TotalQuizWords.Count; i++)
                TotalQuizWords[i].serialize(writer);
            
            writer.Add(QuizWords.Count);
            for (int i = 0; i < QuizWords.Count; i++)
                writer.Add(QuizWords[i]);
            
            writer.Add(BadAnswerList.Count);
            for (int i = 0; i < BadAnswerList.Count; i++)
                writer.Add(BadAnswerList[i]);
            
            writer.Add((ulong)RandomSeed);
        }

        public void setBook(Book book)
        {
            mBook = book;
        }

        /// <summary>
        /// Compares in steps: lowercase both strings unless case is checked, strip comments through
        /// WordUnit.removeComments, then, unless the mode is All, keep only letters (plus spaces
        /// for LetterAndSpaces), trim, and compare exactly. For example, with LetterAndSpaces, "the
        /// dog!" and "the dog " both become "the dog" and match. In any other mode than All or
        /// LetterAndSpaces, "ice cream" and "icecream" match.
        /// </summary>
        public static bool compareStrings(string a, string b, bool checkcase, CharacterCheckingMode charCheckMode)
        {
            if (!checkcase)
            {
                a = a.ToLower();
                b = b.ToLower();
            }

            a = WordUnit.removeComments(a);
            b = WordUnit.removeComments(b);

            if (charCheckMode != CharacterCheckingMode.All)
            {
                StringBuilder sb1 = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();

                for (int i = 0; i < a.Length; i++)
                {
                    char c = a[i];

                    if (Char.IsLetter(c) || (c == ' ' && charCheckMode == CharacterCheckingMode.LetterAndSpaces))
                        sb1.Append(c);
                }

                for (int i = 0; i < b.Length; i++)
                {
                    char c = b[i];

                    if (Char.IsLetter(c) || (c == ' ' && charCheckMode == CharacterCheckingMode.LetterAndSpaces))
                        sb2.Append(c);
                }

                a = sb1.ToString();
                b = sb2.ToString();
            }

            // Trimming after the filter means spaces kept by LetterAndSpaces at either end do not
            // count.
            a = WordUnit.trim(a);
            b = WordUnit.trim(b);

            if (a.Equals(b))
            {
                return true;
            }

            return false;
        }

        public bool compareStrings(string a, string b)
        {
            return Quiz.compareStrings(a, b, CheckCasing, this.CharacterChecking);
        }

        public Word getCurrentWord()
        {
            return mBook.Words[getCurrentWordBookPosition()];
        }

        /// <summary>
        /// Built on first read, so the question is available even before any move.
        /// </summary>
        private WordUnit CurrentQuestion
        {
            get
            {
                if (_CurrentQuestion == null)
                    UpdateCurrentQuestion();

                return _CurrentQuestion;
            }
        }

        /// <summary>
        /// Takes the query-language unit of the current word. When it has several synonyms and the
        /// mode is not Normal, they are shuffled with a Random whose seed mixes RandomSeed with the
        /// round, requiz and position. For example, round 2, requiz 1 and position 5 add 2000 + 133
        /// + 385 = 2518, so the same spot always yields the same order.
        /// </summary>
        void UpdateCurrentQuestion()
        {
            _CurrentQuestion = getCurrentWord().Words[LanguageQuery];

            if (_CurrentQuestion.Words.Length > 1 && MultipleQuestionShowOrderMode != MultipleQuestionShowOrder.Normal)
            {
                Random randomGenerator = new Random((int)(RandomSeed + CurrentQuiz * 1000 + CurrentRequiz * 133 + CurrentWordQuizPosition * 77));

                List<string> stringsToUse = new List<string>(_CurrentQuestion.Words);
                stringsToUse.Shuffle(randomGenerator);

                if (MultipleQuestionShowOrderMode == MultipleQuestionShowOrder.ShowOne)
                {
                    // ShowOne keeps only the first synonym after the shuffle.
                    stringsToUse.RemoveRange(1, stringsToUse.Count - 1);
                }

                // A new unit keeps the original flag, so the book's word is not reordered.
                _CurrentQuestion = new WordUnit(stringsToUse.ToArray(), _CurrentQuestion.Flagged);
            }
        }

        public WordUnit getCurrentQuestion()
        {
            return CurrentQuestion;
        }

        public WordUnit getCurrentAnswer()
        {
            return getCurrentWord().Words[LanguageAnswer];
        }

        public WordUnit getNextAnswer()
        {
            return getNextX(LanguageAnswer);
        }

        public WordUnit getNextQuestion()
        {
            return getNextX(LanguageQuery);
        }

        /// <summary>
        /// Peeks at the next position in the current round only, returning null at the last
        /// position rather than looking into the next round.
        /// </summary>
        private WordUnit getNextX(int language)
        {
            if (CurrentWordQuizPosition + 1 >= QuizWords.Count)
                return null;

            int next = QuizWords[CurrentWordQuizPosition + 1];
            return mBook.Words[next].Words[language];
        }

        public int getCurrentQuizWordCount()
        {
            return QuizWords.Count;
        }

        public int getCurrentWordBookPosition()
        {
            return QuizWords[CurrentWordQuizPosition];
        }

        public string getQuestionLanguage()
        {
            return mBook.Language[LanguageQuery];
        }

        public string getAnswerLanguage()
        {
            return mBook.Language[LanguageAnswer];
        }

        /// <summary>
        /// Linear search by book position; null when the word is not in TotalQuizWords.
        /// </summary>
        private WordStatus findStatus(int bookPosition)
        {
            for (int i = 0; i < TotalQuizWords.Count; i++)
            {
                WordStatus status = TotalQuizWords[i];

                if (status.BookPosition == bookPosition)
                    return status;
            }

            return null;
        }

        /// <summary>
        /// 0 before any partial answer, since the array is then null.
        /// </summary>
        public int getCurrentAnswerCount()
        {
            if (mCurrentSynonymResult == null)
            {
                return 0;
            }

            int correct = 0;

            for (int i = 0; i < mCurrentSynonymResult.Length; i++)
            {
                if (mCurrentSynonymResult[i])
                    correct++;
            }

            return correct;
        }

        /// <summary>
        /// Lists the answer synonyms not yet matched, cached until the next answer call. With no
        /// partial result, it returns the unit's own Words array. For example, 3 synonyms with only
        /// the second matched give the first and third.
        /// </summary>
        public string[] getCurrentPendingAnswers()
        {
            if (mCachedPendingAnswers != null)
                return mCachedPendingAnswers;

            WordUnit word = getCurrentAnswer();

            if (mCurrentSynonymResult == null)
                return word.Words;

            int left = word.Words.Length - getCurrentAnswerCount();

            int cnt = 0;
            string[] toReturn = new string[left];

            for (int i = 0; i < mCurrentSynonymResult.Length; i++)
            {
                if (mCurrentSynonymResult[i] == false)
                {
                    toReturn[cnt] = word.Words[i];
                    cnt++;
                }
            }

            mCachedPendingAnswers = toReturn;
            return toReturn;
        }

        public int getCurrentAnswerTotalCount()
        {
            WordUnit word = getCurrentAnswer();
            return word.Words.Length;
        }

        /// <summary>
        /// Splits the input into synonyms through WordUnit. Each entered synonym must equal at
        /// least one expected synonym under compareStrings; the first miss makes the answer Wrong
        /// and stops the check. Matches are recorded in mCurrentSynonymResult before the result is
        /// chosen.
        /// </summary>
        public AnswerResult answer(string answer, bool allAnswersHasToBeAnsweredOtherwiseWrong = false)
        {
            mCachedPendingAnswers = null;

            // Does the answer match
            Word word = getCurrentWord();
            WordStatus status = findStatus(getCurrentWordBookPosition());

            bool wronganwer = false;
            // Stays 1 for null input, which is graded Wrong before this value is used.
            int answers = 1;

            if (answer == null)
            {
                wronganwer = true;
            }
            else
            {
                WordUnit wu = new WordUnit(answer);
                answers = word.Words[this.LanguageAnswer].Words.Length;

                if (mCurrentSynonymResult == null)
                    mCurrentSynonymResult = new bool[answers];

                if (wu.Words.Length == 0)
                {
                    wronganwer = true;
                }

                for (int j = 0; j < wu.Words.Length; j++)
                {
                    string enteredSynonym = wu.Words[j];

                    bool foundInRest = false;

                    // Checks every expected synonym, so one entry marks all equal ones.
                    for (int k = 0; k < answers; k++)
                    {
                        if (this.compareStrings(word.Words[LanguageAnswer].Words[k], enteredSynonym))
                        {
                            this.mCurrentSynonymResult[k] = true;
                            foundInRest = true;
                        }
                    }

                    if (!foundInRest)
                    {
                        wronganwer = true;
                        break;
                    }
                }
            }

            AnswerResult answerResult = AnswerResult.Wrong;

            if (!wronganwer)
            {
                // For example, 3 expected synonyms with 2 matched is not AllRight. It becomes
                // Wrong when the caller demands all answers, NeedMoreAnswers when
                // AllAnswerRequried is set, and SomeRight otherwise.
                if (this.getCurrentAnswerCount() == answers)
                {
                    answerResult = AnswerResult.AllRight;
                }
                else if (allAnswersHasToBeAnsweredOtherwiseWrong)
                {
                    answerResult = AnswerResult.Wrong;
                }
                else if (AllAnswerRequried)
                {
                    // Returns before the reset and counters, so the next call adds to the matches
                    // already made.
                    return AnswerResult.NeedMoreAnswers;
                }
                else
                {
                    answerResult = AnswerResult.SomeRight;
                }
            }

            mCurrentSynonymResult = null;

            // SomeRight counts as right, both overall and for the word.
            if (answerResult != AnswerResult.Wrong)
            {
                RightCount++;
                status.RightAnswers++;
            }
            else
            {
                // In AfterQuiz mode, the wrong word is queued for the next requiz round.
                if (this.RequizType == RequizTypeMode.AfterQuiz)
                    BadAnswerList.Add(status.BookPosition);
                
                status.WrongAnswers++;
                ErrorCount++;
            }

            // In Immediately mode, a wrong answer stays on the same word, so it is asked again.
            if (answerResult != AnswerResult.Wrong || this.RequizType != RequizTypeMode.Immediately)
                this.nextWord();

            return answerResult;
        }

        /// <summary>
        /// Returns false only once all rounds are done.
        /// </summary>
        public bool nextWord()
        {
            CurrentWordQuizPosition++;

            if (CurrentWordQuizPosition >= QuizWords.Count)
            {
                return nextQuiz();
            }

            UpdateCurrentQuestion();
            return true;
        }

        /// <summary>
        /// Chooses between a requiz round over the wrong words and the next normal round. It
        /// returns false and sets AllQuizzesIsDone when no round is left.
        /// </summary>
        protected bool nextQuiz()
        {
            bool moveToRequiz = false;

            if (BadAnswerList.Count > 0 && RequizType == RequizTypeMode.AfterQuiz)
            {
                /**
                 * *Two* requiza: (The number
		         * denotes the number of time one has been asked that exact question)
		         * Q0,R1,Q1,R1,Q1,R2
		         * 
		         * *None* requiza: (The number denotes the number of time one has been
		         * asked that exact question)
		         * Q0,Q0,Q1,Q1
		         */

                if (CurrentQuizType == QuizMode.RunningQuiz)
                {
                    CurrentRequiz = 0;
                    moveToRequiz = true;
                }
                else
                {
                    // With RequizCount 2: after a main round, CurrentRequiz becomes 0; after the
                    // first requiz, it becomes 1, so another requiz runs; after that, 2 ends
                    // requizzing. RequizCount 0 or less never stops it while mistakes remain.
                    CurrentRequiz++;

                    if (CurrentRequiz >= RequizCount && RequizCount > 0)
                    {
                        CurrentRequiz = 0;
                    }
                    else
                    {
                        moveToRequiz = true;
                    }
                }
            }

            // If requiza is done for thie quiz, or there are no request, move to next quiz.
            if (moveToRequiz)
            {
                CurrentQuizType = QuizMode.RunningRequiz;
                CurrentWordQuizPosition = 0;

                // The wrong list becomes the round's word list, and a fresh list collects the new
                // mistakes, so the two never share one list.
                QuizWords = BadAnswerList;
                BadAnswerList = new List<int>();
            }
            else
            {
                // Mistakes left when the requiz limit is reached are dropped.
                BadAnswerList = new List<int>();

                // All is done.
                if (CurrentQuiz + 1 >= QuizCount)
                {
                    // Leaves the position on the last word, so the getters can still index
                    // QuizWords.
                    CurrentWordQuizPosition = QuizWords.Count - 1;
                    AllQuizzesIsDone = true;
                    return false;
                }

                CurrentQuizType = QuizMode.RunningQuiz;
                CurrentWordQuizPosition = 0;
                CurrentQuiz++;

                QuizWords.Clear();

                if (Order == QuizOrder.BackwardOrder)
                {
                    for (int i = TotalQuizWords.Count - 1; i >= 0; i--)
                        QuizWords.Add((TotalQuizWords[i]).BookPosition);
                }
                else
                {
                    for (int i = 0; i < TotalQuizWords.Count; i++)
                        QuizWords.Add((TotalQuizWords[i]).BookPosition);
                }
            }

            // Create a global order list if random mode.
            if (Order == QuizOrder.RandomOrder)
            {
                Random rand = new Random();

                for (int i = 0; i < QuizWords.Count; i++)
                {
                    int pos = rand.Next(QuizWords.Count);
                    int tmp = QuizWords[i];
                    QuizWords[i] = QuizWords[pos];
                    QuizWords[pos] = tmp;
                }
            }

            // The cached question must match the new round's first word.
            UpdateCurrentQuestion();
            return true;
        }

        public bool allQuizIsDone()
        {
            return AllQuizzesIsDone;
        }

        public bool isVeryFirstQuestion()
        {
            if (CurrentQuiz == 0 && CurrentWordQuizPosition == 0
                && CurrentQuizType == QuizMode.RunningQuiz)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True as soon as anything has moved past the first question of round 0, including a
        /// requiz round.
        /// </summary>
        public bool quizIsStarted()
        {
            return CurrentQuiz > 0 || CurrentWordQuizPosition > 0 || CurrentQuizType != QuizMode.RunningQuiz;
        }

        /// <summary>
        /// quizposition indexes TotalQuizWords, not the book. A flag is due when the word was
        /// answered right at least once, never wrong, and is not yet flagged in the query language.
        /// </summary>
        public bool shouldWordFlagBeSet(int quizposition)
        {
            WordStatus status = TotalQuizWords[quizposition];

            if (status.RightAnswers > 0 && status.WrongAnswers == 0 && !mBook.Words[status.BookPosition].Words[LanguageQuery].Flagged)
                return true;

            return false;
        }

        /// <summary>
        /// Clearing is due when the word was answered wrong at least once and is flagged.
        /// </summary>
        public bool shouldWordFlagBeCleared(int quizposition)
        {
            WordStatus status = TotalQuizWords[quizposition];

            if (status.WrongAnswers > 0 && mBook.Words[status.BookPosition].Words[LanguageQuery].Flagged)
                return true;

            return false;
        }

        public int getNumberOfFlagsToBeSet()
        {
            int number = 0;

            for (int i = 0; i < TotalQuizWords.Count; i++)
                if (shouldWordFlagBeSet(i))
                {
                    number++;
                }

            return number;
        }

        public int getNumberOfFlagsToBeCleared()
        {
            int number = 0;

            for (int i = 0; i < TotalQuizWords.Count; i++)
                if (shouldWordFlagBeCleared(i))
                {
                    number++;
                }

            return number;
        }

        public int getNumberOfQuestionsWithoutErrors()
        {
            int number = 0;

            for (int i = 0; i < TotalQuizWords.Count; i++)
            {
                WordStatus status = TotalQuizWords[i];

                if (status.WrongAnswers <= 0 && status.RightAnswers > 0)
                {
                    number++;
                }
            }

            return number;
        }

        public int getNumberOfQuestionsWithErrors()
        {
            int number = 0;

            for (int i = 0; i < TotalQuizWords.Count; i++)
                if (TotalQuizWords[i].WrongAnswers > 0)
                {
                    number++;
                }

            return number;
        }

        /// <summary>
        /// Returns book positions for multiToggleFlag. Since the set and clear conditions need
        /// opposite flag states, a word never appears twice.
        /// </summary>
        public int[] getFlagToggleList(bool setPerfectAnswers, bool clearWrongAnswers)
        {
            List<int> toToggle = new List<int>();

            for (int i = 0; i < TotalQuizWords.Count; i++)
            {
                if (setPerfectAnswers && shouldWordFlagBeSet(i))
                {
                    toToggle.Add(TotalQuizWords[i].BookPosition);
                }
                else if (clearWrongAnswers && shouldWordFlagBeCleared(i))
                {
                    toToggle.Add(TotalQuizWords[i].BookPosition);
                }
            }

            int[] result = new int[toToggle.Count];

            for (int j = 0; j < toToggle.Count; j++)
                result[j] = toToggle[j];

            return result;
        }

        public void updateBookFlagList(bool setPerfectAnswers, bool clearWrongAnswers)
        {
            mBook.multiToggleFlag(getFlagToggleList(setPerfectAnswers, clearWrongAnswers), LanguageQuery);
        }

        /// <summary>
        /// quizPosition indexes TotalQuizWords, which is in book order unless random order skipped
        /// the final sort.
        /// </summary>
        public Word getBookWord(int quizPosition)
        {
           int bookPos = TotalQuizWords[quizPosition].BookPosition; 
            return mBook.Words[bookPos];
        }
    } // Class.
}
