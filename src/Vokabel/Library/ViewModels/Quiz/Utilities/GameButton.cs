/*
 * Holds the bindable state of one quiz answer button: its text lines, the state the view model
 * wants it to reach, the state it is in now, its background and a free tag. CommandExecute runs
 * OnCommandAction. Clickability depends on both the action and CurrentState, so a change to either
 * raises CanExecuteChanged. A new button starts with CurrentState FadedOut and stays unclickable
 * until CurrentState is moved to another value.
 */
using System;
using com.minera.Mvvm.Common;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Utilities
{
    public class GameButton : BaseViewModel
    {
        string[] _Lines;
        /// <summary>
        /// Starting faded out means CanExecute returns false for a new button.
        /// </summary>
        CurrentGameButtonState _CurrentState = CurrentGameButtonState.FadedOut;
        ExpectedGameButtonState _ExpectedState;
        double _FadeRatio;
        GameButtonBackgroundMode _BackgroundMode;
        string _Tag;

        Action _OnCommandAction;
        RelayCommand _CommandExecute;

        public GameButton()
        {
            Text = "";
        }

        public GameButton(string text)
        {
            Text = text;
        }

        /// <summary>
        /// A single-line view over Lines: reading gives the first line, or null when there is none.
        /// Writing replaces all lines with one, and writing null clears them.
        /// </summary>
        public string Text
        {
            get { return Lines != null && Lines.Length > 0 ? Lines[0] : null; }

            set
            {
                if (value == null)
                {
                    this.Lines = null;
                }
                else
                {
                    this.Lines = new string[] { value };
                }
            }
        }

        public string[] Lines
        {
            get
            {
                return _Lines;
            }
            set
            {
                // Text is derived from Lines, so its change is raised together with the change to
                // Lines.
                if (Set(ref _Lines, value))
                {
                    RaisePropertyChanged(() => Text);
                }
            }
        }

        public ExpectedGameButtonState ExpectedState
        {
            get
            {
                return _ExpectedState;
            }
            set
            {
                Set(ref _ExpectedState, value);
            }
        }

        public CurrentGameButtonState CurrentState
        {
            get
            {
                return _CurrentState;
            }
            set
            {
                // CanExecute reads CurrentState, so the command must re-query it whenever the
                // state changes.
                if (Set(ref _CurrentState, value))
                {
                    UpdateClickability();
                }
            }
        }

        public double FadeRatio
        {
            get
            {
                return _FadeRatio;
            }
            set
            {
                Set(ref _FadeRatio, value);
            }
        }

        public GameButtonBackgroundMode BackgroundMode
        {
            get
            {
                return _BackgroundMode;
            }
            set
            {
                Set(ref _BackgroundMode, value);
            }
        }

        public string Tag
        {
            get
            {
                return _Tag;
            }
            set
            {
                Set(ref _Tag, value);
            }
        }

        public Action OnCommandAction
        {
            get
            {
                return _OnCommandAction;
            }
            set
            {
                if (Set(ref _OnCommandAction, value))
                {
                    UpdateClickability();
                }
            }
        }

        protected void UpdateClickability()
        {
            this.CommandExecute.RaiseCanExecuteChanged();
        }

        public RelayCommand CommandExecute
        {
            get
            {
                return _CommandExecute = _CommandExecute ?? new RelayCommand(ExecuteCommandExecute, CanExecute);
            }
        }

        /// <summary>
        /// A button is clickable only when an action is attached and CurrentState is neither
        /// FadedOut nor FadingOut.
        /// </summary>
        public bool CanExecute()
        {
            if (OnCommandAction == null)
            {
                return false;
            }

            if (CurrentState == CurrentGameButtonState.FadedOut
                || CurrentState == CurrentGameButtonState.FadingOut)
            {
                return false;
            }

            return true;
        }

        void ExecuteCommandExecute()
        {
            if (OnCommandAction != null)
            {
                OnCommandAction();
            }
        }

        /// <summary>
        /// Reports only ExpectedState, not the text.
        /// </summary>
        public override string ToString()
        {
            return "Expected state: " + this.ExpectedState;
        }

        /// <summary>
        /// Update the text and fade in the text again.
        /// </summary>
        /// <param name="nextText">Text to fade in</param>
        public void FadeNewText(string nextText)
        {
            FadeNewText(new string[] { nextText });
        }

        /// <summary>
        /// Update the text and fade in the text again.
        /// </summary>
        /// <param name="nextLines">Lines to fade in</param>
        public void FadeNewText(string[] nextLines)
        {
            // Setting FadedOut before FadedIn raises two changes even when the button was already
            // FadedIn, so every new text is signalled as a fade-out followed by a fade-in. The
            // lines and the Unanswered background are set between the two steps.
            this.ExpectedState = ExpectedGameButtonState.FadedOut;
            this.Lines = nextLines;
            // Clears any Right or Wrong marking left from the previous round.
            this.BackgroundMode = GameButtonBackgroundMode.Unanswered;
            this.ExpectedState = ExpectedGameButtonState.FadedIn;
        }
    }
}
