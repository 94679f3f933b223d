/*
 * Shows a single animated letter tile for the quiz games. On load it fades in after a delay scaled
 * by FadeRatio and prepares a fade-out with a random delay. Once State leaves NotAnswered, the
 * tile runs a show-letter storyboard whose colour depends on the state. A fade-out requested
 * through ShouldFadeOut waits until the show-letter animation is done, and HasFadedOut reports its
 * end. State changes that arrive before the load handler are held back by SetupIsFinished and
 * replayed at its end.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Utilities;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.Utilities
{
	public partial class GameLetterControl : UserControl
	{
		/// <summary>
		/// One generator is shared by all tiles, so each tile draws its own fade-out delay from it.
		/// </summary>
		private static System.Random R = new System.Random();

		/// <summary>
		/// The callback copies Letter into the TextBlock. Setting Letter to its default X fires no
		/// callback, so the TextBlock keeps its XAML text.
		/// </summary>
		public static readonly DependencyProperty LetterProperty =
            DependencyProperty.Register("Letter", typeof(string), typeof(GameLetterControl), 
            new PropertyMetadata("X", OnLetterChanged));
        private static void OnLetterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GameLetterControl control = (GameLetterControl)d;
			control.TextBlockLetter.Text = e.NewValue as string;
		}
		public string Letter
		{
			get { return (string)GetValue(LetterProperty); }
			set { SetValue(LetterProperty, value); }
		}

        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(LetterState), typeof(GameLetterControl), 
            new PropertyMetadata(LetterState.NotAnswered, OnStateChanged));
        /// <summary>
        /// Before the load handler has run, this does nothing. The load handler replays whatever
        /// State then holds.
        /// </summary>
        private static void OnStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GameLetterControl control = (GameLetterControl)d;
            control.RunStoryboardShowLetterIfRequested();
        }
        public LetterState State
        {
            get { return (LetterState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public static readonly DependencyProperty ShouldFadeOutProperty =
            DependencyProperty.Register("ShouldFadeOut", typeof(bool), typeof(GameLetterControl),
            new PropertyMetadata(false, OnShouldFadeOutChanged));
        /// <summary>
        /// These two flags make ShouldFadeOut wait for the show-letter animation. If it is not
        /// finished, the request is stored and StoryboardShowLetter_Completed starts the fade-out.
        /// A tile still NotAnswered never runs that animation, so its request stays pending.
        /// </summary>
        private bool ShowLetterIsFinished { get; set; }
        private bool FadeOutWhenShowLetterIsFinished { get; set; }
        private static void OnShouldFadeOutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GameLetterControl control = (GameLetterControl)d;

            // Setting ShouldFadeOut back to false does not cancel a fade-out that is pending or
            // running.
            if ((bool)e.NewValue)
            {
                if(control.ShowLetterIsFinished)
                {
                    control.StoryboardFadeOut.Begin();
                }
                else
                {
                    control.FadeOutWhenShowLetterIsFinished = true;
                }
            }
        }
        public bool ShouldFadeOut
        {
            get { return (bool)GetValue(ShouldFadeOutProperty); }
            set { SetValue(ShouldFadeOutProperty, value); }
        }

		/// <summary>
		/// Only the fade-out storyboard's Completed handler sets this, to true, and nothing here
		/// resets it.
		/// </summary>
		public static readonly DependencyProperty HasFadedOutProperty =
			DependencyProperty.Register("HasFadedOut", typeof(bool), typeof(GameLetterControl), new PropertyMetadata(false));
		public bool HasFadedOut
		{
			get { return (bool)GetValue(HasFadedOutProperty); }
			set { SetValue(HasFadedOutProperty, value); }
		}

		/// <summary>
		/// The load handler reads this once to scale the fade-in delay, so later changes don't move
		/// the fade-in.
		/// </summary>
		public static readonly DependencyProperty FadeRatioProperty =
			DependencyProperty.Register("FadeRatio", typeof(double), typeof(GameLetterControl), new PropertyMetadata(0d));
		public double FadeRatio
		{
			get { return (double)GetValue(FadeRatioProperty); }
			set { SetValue(FadeRatioProperty, value); }
		}
		
		public GameLetterControl()
		{
			this.InitializeComponent();

            this.ShowLetterIsFinished = this.FadeOutWhenShowLetterIsFinished = false;

		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Needs child 0 to be a key-frame animation whose second key frame has a time-span
			// KeyTime. Example: with that frame at 400 ms and FadeRatio 0.5, the fade-in starts
			// after 400 × 0.75 × 0.5 = 150 ms; FadeRatio 0 starts it at once.
			System.TimeSpan ts = ((DoubleAnimationUsingKeyFrames)StoryboardFadeIn.Children[0]).KeyFrames[1].KeyTime.TimeSpan;
			StoryboardFadeIn.BeginTime = new System.TimeSpan((long)(ts.Ticks * 0.75 * FadeRatio));
			StoryboardFadeIn.Begin();

            // The fade-out delay is 200 ms plus a random 0 to 599 ms, counted from whichever later
            // call begins the fade-out.
            StoryboardFadeOut.BeginTime = new System.TimeSpan(0, 0, 0, 0, 200 + R.Next(600));
            StoryboardFadeOut.Completed += StoryboardFadeOut_Completed;

            StoryboardShowLetter.Completed += StoryboardShowLetter_Completed;

            // Setup is now complete, so a State set before loading runs its show-letter animation
            // here.
            this.SetupIsFinished = true;
            this.RunStoryboardShowLetterIfRequested();
		}

        private void StoryboardShowLetter_Completed(object sender, object e)
        {
            this.ShowLetterIsFinished = true;

            if (this.FadeOutWhenShowLetterIsFinished)
            {
                this.StoryboardFadeOut.Begin();
            }
        }

		private void StoryboardFadeOut_Completed(object sender, object e)
		{
			HasFadedOut = true;
		}

        private bool SetupIsFinished = false;

        /// <summary>
        /// The show-letter colour that the XAML gives, taken before any state changes the animation.
        /// </summary>
        private Color? ShowLetterColor;

        private void RunStoryboardShowLetterIfRequested()
        {
            if (!this.SetupIsFinished)
            {
                return;
            }

            if (this.State != LetterState.NotAnswered)
            {
                // Child 1 must be the background ColorAnimation. Each run starts from the XAML
                // colour. AnsweredLight keeps its RGB but sets alpha 128; for example, Green
                // FF008000 becomes 80008000. AnsweredWrong swaps red and green, so Green becomes
                // FF800000. Other answered states use the colour as it is.
                var anim = (ColorAnimation)StoryboardShowLetter.Children[1];
                this.ShowLetterColor = this.ShowLetterColor ?? anim.To.Value;
                Color c = this.ShowLetterColor.Value;
                anim.To = c;

                if (this.State == LetterState.AnsweredLight)
                {
                    anim.To = Color.FromArgb((byte)128, c.R, c.G, c.B);
                }
                else if (this.State == LetterState.AnsweredWrong)
                {
                    anim.To = Color.FromArgb(c.A, c.G, c.R, c.B);
                }

                // Every change to a state other than NotAnswered restarts the show-letter
                // storyboard with the colour chosen above.
                this.StoryboardShowLetter.Begin();
            }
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

        private Storyboard StoryboardShowLetter
        {
            get
            {
                return (Storyboard)this.Resources["StoryboardShowLetter"];
            }
        }

        #region Matching colors

        /// <summary>
        /// These are plain properties, not dependency properties, so bindings can't target them.
        /// They write the named inner elements directly.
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
        #endregion
    }
}
