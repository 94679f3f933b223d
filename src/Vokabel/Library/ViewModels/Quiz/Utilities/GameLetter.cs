/*
 * Holds one bindable letter of the word game: its character, answer state, fade-out flags and
 * fade-in ratio, each set through the base Set so bound views see the change.
 */
using com.minera.Mvvm.Common;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Utilities
{
    /// <summary>
    /// One letter of the word game. It is visible unless its State is NotAnswered.
    /// </summary>
    public class GameLetter : BaseViewModel
    {
        public GameLetter(char letter, LetterState state, ICheckFadeOutInterface view)
        {
            this.Letter = letter;
            this.State = state;
            this.View = view;
        }

        /// <summary>
        /// GameLine's constructor hands the same view to every letter of its line.
        /// </summary>
        ICheckFadeOutInterface View;

        private LetterState _State;
        public LetterState State
        {
            get
            {
                return _State;
            }

            set
            {
                Set(() => State, ref _State, value);
            }
        }

        private char _Letter;
        public char Letter
        {
            get
            {
                return _Letter;
            }

            set
            {
                Set(() => Letter, ref _Letter, value);
            }
        }

        public bool IsVisible
        {
            get
            {
                // Computed on each read, so only a NotAnswered letter is hidden.
                return State != LetterState.NotAnswered;
            }
        }

        private bool _IsFadedOut;
        public bool IsFadedOut
        {
            get
            {
                return _IsFadedOut;
            }

            set
            {
                Set(() => IsFadedOut, ref _IsFadedOut, value);

                // This tests the field after Set, so CheckFadeOut runs on every set to true, even
                // a repeated one.
                if(_IsFadedOut)
                {
                    View.CheckFadeOut();
                }
            }
        }

        private bool _ShouldFadeOut;
        public bool ShouldFadeOut
        {
            get
            {
                return _ShouldFadeOut;
            }

            set
            {
                Set(() => ShouldFadeOut, ref _ShouldFadeOut, value);
            }
        }

        /// <summary>
        /// GameFadeHelper.FadeIn fills this in. The diagonal patterns give values from 0 up to
        /// below 1, and the centre patterns give the distance from the line's middle divided by
        /// half the longest line, reversed in pattern 5.
        /// </summary>
        private double _FadeRatio;
        public double FadeRatio
        {
            get
            {
                return _FadeRatio;
            }

            set
            {
                Set(() => FadeRatio, ref _FadeRatio, value);
            }
        }
    }
}
