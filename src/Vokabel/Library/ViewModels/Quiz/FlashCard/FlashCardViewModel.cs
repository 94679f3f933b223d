/*
 * Runs a two-sided flash card quiz on top of BaseQuizViewModel, where three commands move a card
 * from a start state between two faces and fill in question or answer text before each flip.
 * SetStrings and SetNumberOfAnswersNote always write to the face that Turn will switch to next,
 * and only then is State changed. Because of this, the two faces swap roles from card to card
 * instead of one face always holding the question. After Init clears both faces, SideAStrings
 * refills itself lazily from CurrentQuestions, and _BackTextIsSet alternates on turns so answers
 * are written only on every other turn.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Vokabel.Library.Models;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.BaseQuizViewModel;
using System;
using System.Runtime.Serialization;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.FlashCard
{
    [DataContract]
    public class FlashCardViewModel : BaseQuizViewModel.BaseQuizViewModel
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the FlashCardViewModel class.
        /// </summary>
        public FlashCardViewModel()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the FlashCardViewModel class.
        /// </summary>
        public FlashCardViewModel(Models.VokabelCore.Quiz quiz, string bookDocId)
            : base(quiz, bookDocId)
        { }

        #endregion

        #region State

        /// <summary>
        /// Only Init sets Start; Turn moves from Start to ShowSideB and then alternates between the
        /// two Show states.
        /// </summary>
        public enum FlashCardState
        {
            Start,

            ShowSideB,

            ShowSideA,
        }

        public FlashCardState State
        {
            get
            {
                return _State;
            }

            set
            {
                // Set reports whether the value changed, and only then is StateString announced,
                // because it is computed from _State and raises no change of its own.
                if (Set(ref _State, value))
                {
                    RaisePropertyChanged(() => StateString);
                }
            }
        }
        private FlashCardState _State;

        public string StateString
        {
            get
            {
                return _State.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Targets the face Turn will reveal: side A while side B is showing, otherwise side B, so
        /// it has to be called before Turn.
        /// </summary>
        private void SetNumberOfAnswersNote(string text)
        {
            if (State == FlashCardState.ShowSideB)
            {
                SideANumberOfAnswersNote = text;
            }
            else
            {
                SideBNumberOfAnswersNote = text;
            }
        }

        /// <summary>
        /// Splits first, then stores into the face Turn is about to reveal; from Start this is side
        /// B, since Start is not ShowSideB.
        /// </summary>
        private void SetStrings(string[] strings)
        {
            strings = SplitStrings(strings);

            if (State == FlashCardState.ShowSideB)
            {
                SideAStrings = strings;
            }
            else
            {
                SideBStrings = strings;
            }
        }

        /// <summary>
        /// Only a lone entry longer than 20 characters goes to StringToDualLineSplitter, so a
        /// 25-character single answer may come back as two lines. A two-entry array, a null array
        /// or a null result from the splitter leaves the input unchanged.
        /// </summary>
        private static string[] SplitStrings(string[] strings)
        {
            if (strings != null && strings.Length == 1 && strings[0].Length > 20)
            {
                string[] parts = StringToDualLineSplitter.SplitToDualString(strings[0]);
                if (parts != null)
                {
                    strings = parts;
                }
            }

            return strings;
        }

        /// <summary>
        /// Clearing both faces makes the next read of SideAStrings reload the current question and
        /// its note, and Start makes the first turn go to side B.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            SideAStrings = null;
            SideBStrings = null;

            State = FlashCardState.Start;
        }

        /// <summary>
        /// False means the answers still have to be written to the face being turned to; true means
        /// they are there and the next turn only flips back.
        /// </summary>
        private bool _BackTextIsSet;

        private void Turn()
        {
            if (State == FlashCardState.ShowSideB)
            {
                State = FlashCardState.ShowSideA;
            }
            else
            {
                State = FlashCardState.ShowSideB;
            }
        }

        public string[] SideAStrings
        {
            get
            {
                if (IsInDesignModeStatic)
                {
                    return new string[] { "Alfa Alfa Alfa Alfa Alfa  Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa Alfa ",
                    "Beta", "Gamma", "Delta"};
                }
                
                // The getter fills itself on first read after a reset and also sets the side A
                // note, which raises that note's change notification during a read.
                if (_SideAStrings == null)
                {
                    _SideAStrings = SplitStrings(CurrentQuestions);
                    SideANumberOfAnswersNote = MultipleAnswersStatus;
                }

                return _SideAStrings;
            }

            set
            {
                Set(ref _SideAStrings, value);
            }
        }
        private string[] _SideAStrings;

        public string[] SideBStrings
        {
            get
            {
                return _SideBStrings;
            }

            set
            {
                Set(ref _SideBStrings, value);
            }
        }
        private string[] _SideBStrings;

        public string SideANumberOfAnswersNote
        {
            get
            {
                if (IsInDesignModeStatic)
                {
                    return "4 answers.";
                }

                return _SideANumberOfAnswersNote;
            }

            private set
            {
                Set(ref _SideANumberOfAnswersNote, value);
            }
        }
        private string _SideANumberOfAnswersNote;

        public string SideBNumberOfAnswersNote
        {
            get
            {
                return _SideBNumberOfAnswersNote;
            }

            set
            {
                Set(ref _SideBNumberOfAnswersNote, value);
            }
        }
        private string _SideBNumberOfAnswersNote;

        #region Commands

        private RelayCommand _CommandTurn;

        public RelayCommand CommandTurn
        {
            get
            {
                return _CommandTurn
                    ?? (_CommandTurn = new RelayCommand(
                    () =>
                    {
                        // Example from Start: the first turn writes CurrentAnswers to side B with
                        // an empty note and shows side B. The second turn only flips to ShowSideA.
                        // The third writes the answers to side B again.
                        if (!_BackTextIsSet)
                        {
                            SetStrings(CurrentAnswers);
                            SetNumberOfAnswersNote("");
                            _BackTextIsSet = true;
                        }
                        else
                        {
                            _BackTextIsSet = false;
                        }

                        Turn();
                    }));
            }
        }

        private RelayCommand _CommandSetRight;

        public RelayCommand CommandSetRight
        {
            get
            {
                return _CommandSetRight
                    ?? (_CommandSetRight = new RelayCommand(
                    () =>
                    {
                        AnswerRight();
                        // Once IsDone is true the card stays as it is. Otherwise the next question
                        // goes to the opposite face and the card turns to it, with the flag
                        // cleared so the following turn loads its answers.
                        if (!IsDone)
                        {
                            _BackTextIsSet = false;
                            SetStrings(CurrentQuestions);
                            SetNumberOfAnswersNote(MultipleAnswersStatus);
                            Turn();
                        }
                    }));
            }
        }

        private RelayCommand _CommandSetWrong;

        public RelayCommand CommandSetWrong
        {
            get
            {
                return _CommandSetWrong
                    ?? (_CommandSetWrong = new RelayCommand(
                    async () =>
                    {
                        // The next card is prepared only after AnswerWrong has completed, so State
                        // and both faces stay on the old card while it runs.
                        await AnswerWrong(false);

                        if (!IsDone)
                        {
                            _BackTextIsSet = false;
                            SetStrings(CurrentQuestions);
                            SetNumberOfAnswersNote(MultipleAnswersStatus);
                            Turn();
                        }

                    }));
            }
        }

        #endregion

    }

}
