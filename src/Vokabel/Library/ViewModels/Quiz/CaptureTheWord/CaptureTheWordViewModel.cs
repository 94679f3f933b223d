/*
 * Runs a game in which answer words glide horizontally across lanes and the player taps the one
 * that answers the current quiz question. MovingData holds every piece on screen. Each piece
 * stores only its start, velocity and creation time, so its position and time left are computed
 * from the clock. The view calls TryAddRandomWord for a lane, which rejects lanes where a
 * collision could occur and draws a word by weighted odds. StartNewTurn re-marks the expected
 * piece for each question, and Answer reports that piece before passing the tapped text to the
 * base quiz.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.CaptureTheWord
{
    [DataContract]
    public class CaptureTheWordViewModel : BaseQuizViewModel.BaseQuizViewModel
    {
        /// <summary>
        /// The three odds act as cumulative thresholds over one draw in [0, 1). Below 0.22 gives a
        /// pending answer, below 0.77 a quiz word, below 0.90 a next answer, and the remaining 0.10
        /// a word from the whole book.
        /// </summary>
        public const double OddsRightAnswer = 0.22f;

        public const double OddsNextAnswer = 0.13f;

        public const double OddsFromQuiz = 0.55f;

        /// <summary>
        /// Live pieces in spawn order; an index into this list is what Answer receives as
        /// buttonIndex and what CorrectAnswerPieceIndex reports.
        /// </summary>
        public List<MovingDataInfo> MovingData { get; private set; }

        /// <summary>
        /// Blocks one exact word from spawning. StartNewTurn clears it, so the block lasts only
        /// until the next turn.
        /// </summary>
        public string ForbiddenWordToAdd { get; set; }

        private float MinSpeed;

        private float MaxSpeed;

        /// <summary>
        /// Seven speeds in ascending order. Index i gives the range from entry i to entry i + 2, so
        /// setting 2 picks 120 to 270.
        /// </summary>
        public float[] SpeedSettingsValues;

        private int _SpeedSetting;

        /// <summary>
        /// Valid only from 0 to 4, because MaxSpeed reads two entries ahead in the seven-entry
        /// table.
        /// </summary>
        public int SpeedSetting
        {
            get => _SpeedSetting;
            set
            {
                // On a change, this refreshes the five UseSpeed flags so the choices redraw,
                // persists the index and recomputes the range. It calls OnSpeedChange last, so
                // listeners see the new bounds.
                if (Set(ref _SpeedSetting, value))
                {
                    RaisePropertyChanged(nameof(UseSpeed0));
                    RaisePropertyChanged(nameof(UseSpeed1));
                    RaisePropertyChanged(nameof(UseSpeed2));
                    RaisePropertyChanged(nameof(UseSpeed3));
                    RaisePropertyChanged(nameof(UseSpeed4));

                    SettingsReadWriterAbstract LocalSettings = IoC.Resolve<ISettingsTypeResolver>().LocalSettings;
                    LocalSettings[KeySpeedSetting] = _SpeedSetting;

                    MinSpeed = SpeedSettingsValues[_SpeedSetting];
                    MaxSpeed = SpeedSettingsValues[_SpeedSetting + 2];

                    OnSpeedChange?.Invoke();
                }
            }
        }

        public Action OnSpeedChange;

        /// <summary>
        /// Pieces with this many seconds or fewer left are passed over when StartNewTurn picks the
        /// expected piece.
        /// </summary>
        private const double MinFindAnswerTime = 3.0f;

        private const string KeySpeedSetting = "CaptureTheWordSpeed";

        private Random _Random;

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

        /// <summary>
        /// True while a newly spawned piece may still become the expected answer. It is cleared
        /// once such a piece is spawned or found already moving.
        /// </summary>
        private bool CouldAddExpectedAnswers;

        public CaptureTheWordViewModel()
            : base() 
        {
            CaptureTheWordViewModelInit();
        }

        public CaptureTheWordViewModel(Models.VokabelCore.Quiz quiz, string bookDocId)
            : base(quiz, bookDocId)
        {
            CaptureTheWordViewModelInit();
        }

        /// <summary>
        /// Shared by both constructors and by deserialization, and it always starts with MovingData
        /// empty. ReadSettings runs last because it reads SpeedSettingsValues.
        /// </summary>
        private void CaptureTheWordViewModelInit()
        {
            MovingData = new List<MovingDataInfo>();
            CouldAddExpectedAnswers = true;
            MinSpeed = 90.0f;
            MaxSpeed = 180.0f;
            SpeedSettingsValues = new float[] { 50, 80, 120, 180, 270, 405, 607 };
            ReadSettings();
        }

        /// <summary>
        /// DataContract deserialization does not run constructors, so the list, the flag and the
        /// speed table are rebuilt here.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            CaptureTheWordViewModelInit();
        }

        private void ReadSettings()
        {
            // In design mode no settings service is resolved, so the defaults of 90 and 180 set in
            // Init stay in force.
            if (!IsInDesignModeStatic)
            {
                SettingsReadWriterAbstract LocalSettings = IoC.Resolve<ISettingsTypeResolver>().LocalSettings;

                _SpeedSetting = LocalSettings.ValueAsInt32(KeySpeedSetting, 2, 0, 4);
                MinSpeed = SpeedSettingsValues[_SpeedSetting];
                MaxSpeed = SpeedSettingsValues[_SpeedSetting + 2];
            }
        }

        /// <summary>
        /// Empties the board and lets the next spawned pending answer become expected again; the
        /// speed setting is kept.
        /// </summary>
        public void Reset()
        {
            MovingData.Clear();
            CouldAddExpectedAnswers = true;
        }

        /// <summary>
        /// Clears the previous turn's expected piece, then picks, among pieces already moving, the
        /// pending answer with the most time left and marks it as the expected one. If any
        /// qualifies, no new expected answer may be spawned this turn.
        /// </summary>
        public void StartNewTurn()
        {
            AutoClose = false;

            CouldAddExpectedAnswers = true;
            ForbiddenWordToAdd = null;
            ClearHasMovingPendingAnswer();

            MovingDataInfo OldPendingWord = null;

            foreach (MovingDataInfo mdi in MovingData)
            {
                // A piece with 3 seconds or less left is skipped. When two pieces tie on time
                // left, the first one found is kept, because only a strictly larger value replaces
                // it.
                if (mdi.SecondsLeftUntilEnd > MinFindAnswerTime && IsPendingAnswer(mdi.Text))
                {
                    if (OldPendingWord != null)
                    {
                        if (mdi.SecondsLeftUntilEnd > OldPendingWord.SecondsLeftUntilEnd)
                        {
                            OldPendingWord.IsExpectedAnswer = false;
                            OldPendingWord = mdi;
                            OldPendingWord.IsExpectedAnswer = true;
                        }
                    }
                    else
                    {
                        OldPendingWord = mdi;
                        OldPendingWord.IsExpectedAnswer = true;
                    }

                    // Set for any qualifying piece, so a pending answer already on screen stops
                    // GetGamePieceWordToAdd from making another one expected.
                    CouldAddExpectedAnswers = false;
                }
            }
        }

        private class WordToAdd
        {
            public string Word { get; set; }

            public bool IsPendingAnswer { get; set; }
        }

        /// <summary>
        /// Returns null when nothing should spawn this round. That happens when the draw lands on
        /// pending answers while an expected piece moves, when the chosen list is empty, or when
        /// the word is already moving or forbidden. For example, a draw of 0.80 is at least 0.77
        /// and below 0.90, so a next answer is picked.
        /// </summary>
        private WordToAdd GetGamePieceWordToAdd()
        {
            double RandomNumber = Random.NextDouble();


            string NewGamePieceText = null;

            if (RandomNumber < OddsRightAnswer)
            {
                if (HasMovingExpectedAnswer)
                {
                    // Do not create more expected answers if one such already exists.
                    return null;
                }

                NewGamePieceText = GetRandomPendingAnswer();
            }
            else if (RandomNumber < (OddsRightAnswer + OddsFromQuiz))
            {
                NewGamePieceText = GetRandomWordFromQuiz();
            }
            else if (RandomNumber < (OddsRightAnswer + OddsFromQuiz + OddsNextAnswer))
            {
                NewGamePieceText = GetRandomNextAnswer();
            }
            else
            {
                NewGamePieceText = GetRandomWordFromBook();
            }

            // Rejecting words that are already moving keeps every on-screen text distinct.
            if (NewGamePieceText != null &&
                GetMovingListPos(NewGamePieceText) < 0 &&
                NewGamePieceText != ForbiddenWordToAdd)
            {
                // A pending answer from any branch becomes expected only while the flag allows it.
                // After that, the same kind of word spawns as an ordinary piece.
                bool IsPendingAnswer = (CouldAddExpectedAnswers && this.IsPendingAnswer(NewGamePieceText));
                if (IsPendingAnswer)
                {
                    CouldAddExpectedAnswers = false;
                }

                return new WordToAdd()
                {
                    Word = NewGamePieceText,
                    IsPendingAnswer = IsPendingAnswer,
                };
            }

            return null;
        }

        protected string GetRandomNextAnswer()
        {
            return GetRandomWord(QuizManager.getNextAnswer());
        }

        protected string GetRandomPendingAnswer()
        {
            return GetRandomWord(QuizManager.getCurrentPendingAnswers());
        }

        /// <summary>
        /// A null or empty list yields null, which callers treat as nothing to spawn.
        /// </summary>
        protected string GetRandomWord(string[] wordList)
        {
            if (wordList == null || wordList.Length == 0)
            {
                return null;
            }

            int randomIndex = Random.Next(wordList.Length);
            return wordList[randomIndex];
        }

        protected string GetRandomWord(WordUnit wu)
        {
            if (wu == null)
            {
                return null;
            }

            return GetRandomWord(wu.Words);
        }

        /// <summary>
        /// Assumes the book holds at least one entry; the word comes from that entry's
        /// answer-language list.
        /// </summary>
        protected string GetRandomWordFromBook()
        {
            int randomIndex = Random.Next(VokabelDocument.Document.Words.Count);
            return GetRandomWord(VokabelDocument.Document.Words[randomIndex].Words[QuizManager.LanguageAnswer]);
        }

        /// <summary>
        /// QuizWords holds indices into the book's word list, so each quiz entry is looked up
        /// through the document.
        /// </summary>
        protected string GetRandomWordFromQuiz()
        {
            int randomIndex = Random.Next(QuizManager.QuizWords.Count);

            return GetRandomWord(VokabelDocument.Document.Words[QuizManager.QuizWords[randomIndex]].Words[QuizManager.LanguageAnswer]);
        }

        private bool HasMovingExpectedAnswer
        {
            get
            {
                return MovingData.Any(a => a.IsExpectedAnswer);
            }
        }

        private void ClearHasMovingPendingAnswer()
        {
            foreach (MovingDataInfo a in MovingData)
            {
                a.IsExpectedAnswer = false;
            }
        }

        private bool IsPendingAnswer(string answer)
        {
            foreach(string s in QuizManager.getCurrentPendingAnswers())
            {
                if(s == answer)
                {
                    return true;
                }
            }

            return false;
        }

        private int GetMovingListPos(string word)
        {
            for (int i = 0; i < MovingData.Count; i++)
            {
                if (MovingData[i].Text == word)
                {
                    return i;
                }
            }

            return -1;
        }

        public bool CouldHitLine(float yTop, float yBottom, float xMargin, float yMargin, float xSpeed)
        {
            for (int i = 0; i < MovingData.Count; i++)
            {
                if (MovingData[i].CouldHitLine(yTop, yBottom, xMargin, yMargin, xSpeed))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// CorrectAnswerPieceIndex is -1 when no expected piece is moving. CorrectAnswerText is
        /// then a random current answer, or empty when there are none.
        /// </summary>
        public struct CaptureTheWordAnswerResult
        {
            public Models.VokabelCore.Quiz.AnswerResult AnswerResult { get; set; }

            public int CorrectAnswerPieceIndex { get; set; }

            public string CorrectAnswerText { get; set; }
        }

        public async Task<CaptureTheWordAnswerResult> Answer(int buttonIndex)
        {
            CaptureTheWordAnswerResult Result = new CaptureTheWordAnswerResult();

            // The expected piece is found before the base answer is awaited, so the result
            // reflects the board at the moment of the tap.
            MovingDataInfo CorrectWord = MovingData.FirstOrDefault(a => a.IsExpectedAnswer);
            if (CorrectWord != null)
            {
                Result.CorrectAnswerPieceIndex = MovingData.IndexOf(CorrectWord);
            }
            else
            {
                Result.CorrectAnswerPieceIndex = -1;
                Result.CorrectAnswerText = "";

                if (this.CurrentAnswers.Length != 0)
                {
                    Result.CorrectAnswerText = GetRandomWord(this.CurrentAnswers);
                }
            }

            // buttonIndex must be a valid MovingData index; the tapped piece's text is what gets
            // graded.
            Result.AnswerResult = await base.AnswerAsync(MovingData[buttonIndex].Text, false);

            return Result;
        }

        public CaptureTheWordViewModel.MovingDataInfo TryAddRandomWord(float topY, float bottomY, float y, float gamePieceHeight, float minXValue, float maxXValue)
        {
            // Speed is uniform in the current range and is then flipped to leftward with even
            // odds. With setting 2 and a draw of 0.5, it is 120 + 0.5 * 150 = 195.
            float Speed = (float)(MinSpeed + Random.NextDouble() * (MaxSpeed - MinSpeed));
            if (Random.Next(2) == 0)
            {
                Speed = -Speed;
            }

            float yMargin = 10;
            float xMargin = 10;

            // Start new word moving
            if (!CouldHitLine(y, y + gamePieceHeight, xMargin, yMargin, Speed))
            {
                // The word is drawn only after the lane check passes, so a blocked lane does not
                // use up the expected-answer slot.
                WordToAdd NewWord = GetGamePieceWordToAdd();
                if (NewWord == null)
                {
                    // Will try again after a while
                    return null;
                }

                MovingDataInfo mdi;

                // Rightward pieces start at minXValue and leftward ones at maxXValue, so every
                // piece crosses the full lane.
                if (Speed > 0)
                {
                    mdi = new CaptureTheWordViewModel.MovingDataInfo()
                    {
                        StartX = minXValue,
                        MinXValue = minXValue,
                        MaxXValue = maxXValue,
                        XVelocity = Speed,
                        CreateTime = DateTime.UtcNow,
                        Height = gamePieceHeight,
                        Y = y,
                    };
                }
                else
                {
                    mdi = new CaptureTheWordViewModel.MovingDataInfo()
                    {
                        StartX = maxXValue,
                        MinXValue = minXValue,
                        MaxXValue = maxXValue,
                        XVelocity = Speed,
                        CreateTime = DateTime.UtcNow,
                        Height = gamePieceHeight,
                        Y = y,
                    };
                }
                
                mdi.Text = NewWord.Word;
                // The piece takes its expected status from the draw, keeping
                // HasMovingExpectedAnswer in step with what was spawned.
                mdi.IsExpectedAnswer = NewWord.IsPendingAnswer;

                MovingData.Add(mdi);

                return mdi;
            }

            return null;
        }

        /// <summary>
        /// Because this is async void, the caller cannot await it, and exceptions thrown after the
        /// await surface on the captured context instead of reaching the caller.
        /// </summary>
        internal async void AnswerWrong()
        {
            await AnswerWrong(false);
        }

        /// <summary>
        /// Describes one piece by fixed parameters; every motion value is computed on read from
        /// CreateTime and the UTC clock.
        /// </summary>
        public class MovingDataInfo
        {
            public float MinXValue { get; set; }

            public float MaxXValue { get; set; }

            public float StartX { get; set; }

            public float XVelocity { get; set; }

            public float Y { get; set; }

            public float YBottom
            {
                get
                {
                    return Y + Height;
                }
            }

            public float Height { get; set; }

            public float Width { get; set; }

            public float Distance
            {
                get
                {
                    return MaxXValue - MinXValue;
                }
            }

            public DateTime CreateTime { get; set; }

            public bool IsExpectedAnswer { get; set; }

            public string Text { get; set; }

            /// <summary>
            /// For example, StartX 0 and XVelocity 200 give 300 after 1.5 seconds; leftward pieces
            /// count down from StartX.
            /// </summary>
            public float CurrentXPos
            {
                get
                {
                    return (float)(StartX + XVelocity * AliveTime);
                }
            }

            /// <summary>
            /// Seconds needed to cross the lane plus the piece's own width, so a piece ends only
            /// once it is fully past the far edge. A lane of 800, a width of 100 and a speed of
            /// -180 give 900 / 180 = 5.
            /// </summary>
            public double TimeToLive
            {
                get
                {
                    return (Distance + Width) / Math.Abs(XVelocity);
                }
            }

            public double AliveTime
            {
                get
                {
                    return (DateTime.UtcNow - CreateTime).TotalSeconds;
                }
            }

            public double SecondsLeftUntilEnd
            {
                get
                {
                    return TimeToLive - AliveTime;
                }
            }

            public bool IsObselete
            {
                get
                {
                    return SecondsLeftUntilEnd < 0;
                }
            }

            /// <summary>
            /// First rejects any piece whose band, widened by yMargin, contains neither edge of the
            /// new band.
            /// </summary>
            internal bool CouldHitLine(float yTop, float yBottom, float xMargin, float yMargin, float xSpeed)
            {
                if (!(((Y - yMargin) <= yTop) && (yTop <= (YBottom + yMargin))) &&
                    !(((Y - yMargin) <= yBottom) && (yBottom <= (YBottom + yMargin))))
                {
                    return false;
                }

                // Pieces moving in opposite directions head toward each other, so sharing a band
                // always counts as a possible hit.
                if ((XVelocity > 0) != (xSpeed > 0))
                {
                    // Will be on different sides.
                    return true;
                }

                float x = CurrentXPos;

                // When this piece is faster, it blocks outright while it is still within its width
                // plus xMargin of the start edge, which is 0 for rightward and Distance for
                // leftward. Otherwise the time test below decides.
                if (Math.Abs(XVelocity) > Math.Abs(xSpeed))
                {
                    if (XVelocity > 0)
                    {
                        if (x - Width - xMargin < 0)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (x + xMargin > Distance)
                        {
                            return true;
                        }
                    }
                }

                // A new piece that reaches the far end before this one leaves would overtake it.
                // For example, Distance 800, xMargin 10 and speed 200 give 3.95 seconds, which is
                // a hit if this piece has 5 seconds left.
                double TimeUntilEnd = (((Distance) - xMargin) / Math.Abs(xSpeed));
                double TimeThisLeftUntilEnd = this.SecondsLeftUntilEnd;

                if (TimeUntilEnd < TimeThisLeftUntilEnd)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Each getter reports whether its index is active and each setter selects that index, so
        /// the five can bind to choice controls.
        /// </summary>
        public bool UseSpeed0 { get => SpeedSetting == 0; set => SpeedSetting = 0; }

        public bool UseSpeed1 { get => SpeedSetting == 1; set => SpeedSetting = 1; }

        public bool UseSpeed2 { get => SpeedSetting == 2; set => SpeedSetting = 2; }

        public bool UseSpeed3 { get => SpeedSetting == 3; set => SpeedSetting = 3; }

        public bool UseSpeed4 { get => SpeedSetting == 4; set => SpeedSetting = 4; }

        private RelayCommand _CommandSetSpeed0;

        /// <summary>
        /// Each command is built on first access and then reused, and each sets the matching
        /// SpeedSetting.
        /// </summary>
        public RelayCommand CommandSetSpeed0 =>  _CommandSetSpeed0 ?? (_CommandSetSpeed0 = new RelayCommand(ExecuteCommandSetSpeed0));

        private void ExecuteCommandSetSpeed0()
        {
            SpeedSetting = 0;
        }

        private RelayCommand _CommandSetSpeed1;

        public RelayCommand CommandSetSpeed1 => _CommandSetSpeed1 ?? (_CommandSetSpeed1 = new RelayCommand(ExecuteCommandSetSpeed1));

        private void ExecuteCommandSetSpeed1()
        {
            SpeedSetting = 1;
        }

        private RelayCommand _CommandSetSpeed2;

        public RelayCommand CommandSetSpeed2 => _CommandSetSpeed2 ?? (_CommandSetSpeed2 = new RelayCommand(ExecuteCommandSetSpeed2));

        private void ExecuteCommandSetSpeed2()
        {
            SpeedSetting = 2;
        }

        private RelayCommand _CommandSetSpeed3;

        public RelayCommand CommandSetSpeed3 => _CommandSetSpeed3 ?? (_CommandSetSpeed3 = new RelayCommand(ExecuteCommandSetSpeed3));

        private void ExecuteCommandSetSpeed3()
        {
            SpeedSetting = 3;
        }

        private RelayCommand _CommandSetSpeed4;

        public RelayCommand CommandSetSpeed4 => _CommandSetSpeed4 ?? (_CommandSetSpeed4 = new RelayCommand(ExecuteCommandSetSpeed4));

        private void ExecuteCommandSetSpeed4()
        {
            SpeedSetting = 4;
        }
    }
}
