/*
 * Draws a circular percentage gauge. Percent sets a pie slice that grows clockwise from the top
 * and, unless CircleText overrides it, a rounded "N%" label. Setting AnimatedPercent does not
 * change Percent here; it starts the CircleAnimation storyboard from the current Percent to the
 * new value. The font and brush properties pass straight through to the named XAML elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace com.minera.Mvvm.Vokabel.Desktop.UserControls.CirclePercent
{
    public partial class CirclePercent : UserControl
    {
        public CirclePercent()
        {
            InitializeComponent();

            // Runs once with the default Percent of 0, giving a "0%" label and an empty slice.
            UpdateCircleText();
            UpdatePath();
        }

        string _CircleTextValue;

        public string CircleText
        {
            get
            {
                return _CircleTextValue;
            }

            set
            {
                _CircleTextValue = value;

                UpdateCircleText();
            }
        }

        void UpdateCircleText()
        {
            // A null or empty custom text falls back to the rounded percentage, e.g. Percent 42.6
            // shows "43%".
            if (!string.IsNullOrEmpty(_CircleTextValue))
            {
                _CircleText.Text = _CircleTextValue;
            }
            else
            {
                _CircleText.Text = PercentInt + "%";
            }
        }

        public double FontSize
        {
            get
            {
                return _CircleText.FontSize;
            }

            set
            {
                _CircleText.FontSize = value;
            }
        }

        public Brush TextColor
        {
            get
            {
                return _CircleText.Foreground;
            }

            set
            {
                _CircleText.Foreground = value;
            }
        }

        public Brush CircleColor
        {
            get
            {
                return _CirclePath.Fill;
            }

            set
            {
                _CirclePath.Fill = value;
            }
        }

        public Brush CircleBackgroundColor
        {
            get
            {
                return _CircleBackground.Fill;
            }

            set
            {
                _CircleBackground.Fill = value;
            }
        }


        public double AnimatedPercent
        {
            get { return (double)GetValue(AnimatedPercentProperty); }
            set { SetValue(AnimatedPercentProperty, value); }
        }

        public static readonly DependencyProperty AnimatedPercentProperty =
            DependencyProperty.Register("AnimatedPercent", typeof(double), typeof(CirclePercent), new PropertyMetadata(0.0, OnAnimationPercentChanged));

        private static void OnAnimationPercentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CirclePercent _this = (CirclePercent)d;

            Storyboard storyboard = (Storyboard)_this.Resources["CircleAnimation"];

            DoubleAnimationUsingKeyFrames da = storyboard.Children[0] as DoubleAnimationUsingKeyFrames;
            // Starts from the current Percent, so a new target continues from where the slice is
            // rather than from zero.
            da.KeyFrames[0].Value = _this.Percent;
            da.KeyFrames[1].Value = (double)e.NewValue;

            storyboard.Begin();
        }

        public double Percent
        {
            get { return (double)GetValue(PercentProperty); }
            set { SetValue(PercentProperty, value); }
        }

        public int PercentInt
        {
            // Math.Round uses banker's rounding by default: 12.5 gives 12 and 13.5 gives 14.
            get { return (int)Math.Round(Percent); }
        }

        public static readonly DependencyProperty PercentProperty =
            DependencyProperty.Register("Percent", typeof(double), typeof(CirclePercent), new PropertyMetadata(OnPercentChanged));

        private static void OnPercentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CirclePercent _this = (CirclePercent)d;

            // A custom CircleText is left untouched when the percentage changes.
            if (string.IsNullOrEmpty(_this._CircleTextValue))
            {
                _this.UpdateCircleText();
            }

            _this.UpdatePath();
        }
        
        private void UpdatePath()
        {
            _CirclePath.Data = Geometry.Parse(RightPath);
        }

        private string RightPath
        {
            get
            {
                double percent = Percent;

                // A full circle is drawn as two half arcs, because an arc whose end point equals
                // its start draws nothing.
                if (percent >= 100)
                {
                    return "M0,0 L0,-100 A100,100 0 1 1 0,100 z  M0,0 L0,100 A100,100 0 1 1 0,-100 z";
                }

                // The end point lies on a radius-100 circle measured clockwise from the top: 25
                // gives angle π/2, so x = 100 and y ≈ 0.
                double angle = 2 * Math.PI * percent / 100;
                double y = -100 * Math.Cos(angle);
                double x = 100 * Math.Sin(angle);

                // The out-and-back lines to all four edges add no area, but they keep the
                // geometry's bounds at the full circle for every percent. {2} is the large-arc
                // flag.
                string path = "M0,0 L0,100 L0,0 L100,0 L0,0 L-100,0 L0,0 L0,-100 A100,100 0 {2} 1 {0},{1} z";

                // Invariant culture keeps a dot as the decimal separator, so Geometry.Parse does
                // not misread a comma.
                string xString = x.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                string yString = y.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);

                // Slices of 50% or more need the large arc: at 75 the end point is (-100, ≈0) with
                // flag 1. At 0 the arc ends where it starts and nothing is filled.
                return string.Format(path, xString, yString, (((Percent < 50) ? 0 : 1)));
            }
        }
    }
}
