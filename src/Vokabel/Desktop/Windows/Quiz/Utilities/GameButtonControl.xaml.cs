/*
 * Draws a quiz answer button that fades in and out and tints its background by answer result.
 * UpdateStateMachine compares ExpectedState with the private _CurrentState and starts the fade-in
 * or fade-out storyboard. Each storyboard's Completed handler records the state it reached and
 * calls UpdateStateMachine again, so a target that changed mid-fade is still applied. Text or
 * Lines reach the visuals only when a fade-in starts. ShowLines picks which of the two is visible,
 * and BackgroundMode restarts one of three background storyboards.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Utilities;


namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.Utilities
{
    public partial class GameButtonControl
    {
        /// <summary>
        /// The callback copies the margin onto the inner letter TextBlock. Setting the default
        /// empty Thickness fires no callback, so the TextBlock then keeps its margin from XAML.
        /// </summary>
        public static readonly DependencyProperty TextBlockMarginProperty =
            DependencyProperty.Register("TextBlockMargin", typeof(Thickness), typeof(GameButtonControl),
            new PropertyMetadata(new Thickness(), OnTextBlockMarginChanged));
        private static void OnTextBlockMarginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GameButtonControl b = (GameButtonControl)d;
            b.TextBlockLetter.Margin = (Thickness)e.NewValue;
        }
        public Thickness TextBlockMargin
        {
            get { return (Thickness)GetValue(TextBlockMarginProperty); }
            set { SetValue(TextBlockMarginProperty, value); }
        }

        /// <summary>
        /// FontSize, TextColor and BackgroundColor are plain properties, not dependency properties,
        /// so bindings and styles can't target them. They read and write the named inner elements
        /// directly.
        /// </summary>
        public double FontSize
        {
            get { return TextBlockLetter.FontSize; }
            set { TextBlockLetter.FontSize = value; }
        }

        public Brush TextColor
        {
            get { return TextBlockLetter.Foreground; }
            set { TextBlockLetter.Foreground = value; }
        }

        public Brush BackgroundColor
        {
            get { return BorderBackground.Background; }
            set { BorderBackground.Background = value; }
        }

        /// <summary>
        /// Setting Text changes nothing on screen by itself. UpdateStateMachine copies it into the
        /// letter TextBlock only when a fade-in starts from FadedOut with ShowLines false, so a new
        /// Text appears at the next fade-in.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(GameButtonControl),
            new PropertyMetadata(null, OnTextChanged));
        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Lines follows the same rule as Text. It becomes LinesControl's ItemsSource only when a
        /// fade-in starts from FadedOut with ShowLines true.
        /// </summary>
        public static readonly DependencyProperty LinesProperty =
            DependencyProperty.Register("Lines", typeof(string[]), typeof(GameButtonControl),
            new PropertyMetadata(null, OnLinesChanged));
        private static void OnLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        public string[] Lines
        {
            get { return (string[])GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }

        public static readonly DependencyProperty ShowLinesProperty =
            DependencyProperty.Register("ShowLines", typeof(bool), typeof(GameButtonControl),
            new PropertyMetadata(false, OnShowLinesChanged));
        /// <summary>
        /// One of LinesBox and the letter TextBlock ends up visible. Hidden, not Collapsed, keeps
        /// the other one's layout space. The default false fires no callback, so until ShowLines is
        /// first set the visibilities come from XAML.
        /// </summary>
        private static void OnShowLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GameButtonControl b = (GameButtonControl)d;

            if ((bool)e.NewValue)
            {
                b.LinesBox.Visibility = Visibility.Visible;
                b.TextBlockLetter.Visibility = Visibility.Hidden;
            }
            else
            {
                b.LinesBox.Visibility = Visibility.Hidden;
                b.TextBlockLetter.Visibility = Visibility.Visible;
            }
        }
        public bool ShowLines
        {
            get { return (bool)GetValue(ShowLinesProperty); }
            set { SetValue(ShowLinesProperty, value); }
        }

        public static readonly DependencyProperty BackgroundModeProperty =
            DependencyProperty.Register("BackgroundMode", typeof(GameButtonBackgroundMode), typeof(GameButtonControl),
            new PropertyMetadata(GameButtonBackgroundMode.Unanswered, OnBackgroundModeChanged));
        /// <summary>
        /// All three background storyboards are stopped first, so only the newest one drives the
        /// background. Right and Wrong each pick their own storyboard, and every other value runs
        /// the unanswered one. Because the default is Unanswered, nothing animates until another
        /// mode is set.
        /// </summary>
        private static void OnBackgroundModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GameButtonControl b = (GameButtonControl)d;

            b.StoryboardBackgroundToRight.Stop();
            b.StoryboardBackgroundToWrong.Stop();
            b.StoryboardBackgroundToUnanswered.Stop();

            GameButtonBackgroundMode bm = (GameButtonBackgroundMode)e.NewValue;
            if (bm == GameButtonBackgroundMode.Right)
            {
                b.StoryboardBackgroundToRight.Begin();
            }
            else if (bm == GameButtonBackgroundMode.Wrong)
            {
                b.StoryboardBackgroundToWrong.Begin();
            }
            else
            {
                b.StoryboardBackgroundToUnanswered.Begin();
            }
        }
        public GameButtonBackgroundMode BackgroundMode
        {
            get { return (GameButtonBackgroundMode)GetValue(BackgroundModeProperty); }
            set { SetValue(BackgroundModeProperty, value); }
        }

        public static readonly DependencyProperty ExpectedStateProperty =
            DependencyProperty.Register("ExpectedState", typeof(ExpectedGameButtonState), typeof(GameButtonControl),
            new PropertyMetadata(ExpectedGameButtonState.FadedOut, OnExpectedStateChanged));
        /// <summary>
        /// The default FadedOut matches the starting _CurrentState, so a new button stays faded out
        /// until ExpectedState becomes FadedIn.
        /// </summary>
        private static void OnExpectedStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GameButtonControl b = (GameButtonControl)d;
            b.UpdateStateMachine();
        }
        public ExpectedGameButtonState ExpectedState
        {
            get { return (ExpectedGameButtonState)GetValue(ExpectedStateProperty); }
            set { SetValue(ExpectedStateProperty, value); }
        }

        /// <summary>
        /// CurrentState mirrors _CurrentState for outside readers and is written on every
        /// transition. UpdateStateMachine reads only the private field, so setting CurrentState
        /// from outside changes no fading.
        /// </summary>
        public static readonly DependencyProperty CurrentStateProperty =
            DependencyProperty.Register("CurrentState", typeof(CurrentGameButtonState), typeof(GameButtonControl),
            new PropertyMetadata(CurrentGameButtonState.FadedOut));
        public CurrentGameButtonState CurrentState
        {
            get { return (CurrentGameButtonState)GetValue(CurrentStateProperty); }
            set { SetValue(CurrentStateProperty, value); }
        }

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(GameButtonControl),
            new PropertyMetadata(null, OnCommandChanged));
        /// <summary>
        /// The command is handed to the inner button. The button then enables itself from the
        /// command's CanExecute and runs the command on click.
        /// </summary>
        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GameButtonControl b = (GameButtonControl)d;

            ICommand c = e.NewValue as ICommand;
            b.TheButton.Command = c;
        }
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// The fade storyboards live in this control's resources, so their Completed handlers can
        /// be attached only after InitializeComponent.
        /// </summary>
        public GameButtonControl()
        {
            this.InitializeComponent();

            this.StoryboardFadeIn.Completed += StoryboardFadeIn_Completed;
            this.StoryboardFadeOut.Completed += StoryboardFadeOut_Completed;
        }

        private Storyboard StoryboardFadeIn
        {
            get
            {
                return (Storyboard)this.Resources["StoryboardFadeIn"];
            }
        }

        private Storyboard StoryboardFadeOut
        {
            get
            {
                return (Storyboard)this.Resources["StoryboardFadeOut"];
            }
        }

        private Storyboard StoryboardBackgroundToWrong
        {
            get
            {
                return (Storyboard)this.Resources["StoryboardBackgroundToWrong"];
            }
        }

        private Storyboard StoryboardBackgroundToRight
        {
            get
            {
                return (Storyboard)this.Resources["StoryboardBackgroundToRight"];
            }
        }

        private Storyboard StoryboardBackgroundToUnanswered
        {
            get
            {
                return (Storyboard)this.Resources["StoryboardBackgroundToUnanswered"];
            }
        }

        /// <summary>
        /// Records the finished fade-in, then checks ExpectedState again so that a target different
        /// from the new state is acted on.
        /// </summary>
        private void StoryboardFadeIn_Completed(object sender, object e)
        {
            CurrentState = _CurrentState = CurrentGameButtonState.FadedIn;
            UpdateStateMachine();
        }

        /// <summary>
        /// A running fade-out is never interrupted: if ExpectedState becomes FadedIn meanwhile,
        /// UpdateStateMachine sees FadingOut and does nothing. Running it again here, with the
        /// state now FadedOut, starts that pending fade-in.
        /// </summary>
        private void StoryboardFadeOut_Completed(object sender, object e)
        {
            CurrentState = _CurrentState = CurrentGameButtonState.FadedOut;
            UpdateStateMachine();
        }

        private CurrentGameButtonState _CurrentState = CurrentGameButtonState.FadedOut;
        /// <summary>
        /// Moves one step toward ExpectedState. Example: a FadedIn button gets ExpectedState
        /// FadedOut, so it becomes FadingOut and the fade-out runs; on completion it is FadedOut
        /// and stays there. Pairs with no branch, such as FadingOut while FadedIn is expected, wait
        /// for the running storyboard's Completed handler.
        /// </summary>
        private void UpdateStateMachine()
        {
            if (this.ExpectedState == ExpectedGameButtonState.FadedOut)
            {
                if (_CurrentState == CurrentGameButtonState.FadedIn)
                {
                    CurrentState = _CurrentState = CurrentGameButtonState.FadingOut;
                    StoryboardFadeOut.Begin();
                }
                else if (_CurrentState == CurrentGameButtonState.FadingIn)
                {
                    // This cuts a fade-in short. Marking it FadedIn lets the recursive call take
                    // the branch above and start the fade-out, so the recursion goes one level
                    // deep.
                    StoryboardFadeIn.Stop();
                    CurrentState = _CurrentState = CurrentGameButtonState.FadedIn;
                    UpdateStateMachine();
                }
            }
            else if (this.ExpectedState == ExpectedGameButtonState.FadedIn)
            {
                if (_CurrentState == CurrentGameButtonState.FadedOut)
                {
                    // Only the content that ShowLines selects is refreshed; the other keeps what
                    // an earlier fade-in gave it.
                    if (!ShowLines)
                    {
                        TextBlockLetter.Text = Text;
                    }
                    else
                    {
                        this.LinesControl.ItemsSource = Lines;
                    }

                    CurrentState = _CurrentState = CurrentGameButtonState.FadingIn;
                    StoryboardFadeIn.Begin();
                }
            }
        }
    }
}
