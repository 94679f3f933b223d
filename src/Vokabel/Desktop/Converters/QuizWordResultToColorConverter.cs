/*
 * Picks a brush for a quiz word result by combining its outcome (right, wrong or unanswered) with
 * an odd or even variant. Each of the six combinations maps to its own settable brush property.
 * The result goes one way only, from value to brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Result;

namespace com.minera.Mvvm.Vokabel.Desktop.Converters
{
    internal class QuizWordResultToColorConverter : IValueConverter
    {
        /// <summary>
        /// A brush that is never set stays null, and the matching case then returns null.
        /// </summary>
        public SolidColorBrush RightOddColor { get; set; }
        public SolidColorBrush RightEvenColor { get; set; }

        public SolidColorBrush WrongOddColor { get; set; }
        public SolidColorBrush WrongEvenColor { get; set; }

        public SolidColorBrush UnasweredOddColor { get; set; }
        public SolidColorBrush UnasweredEvenColor { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values that are not a QuizResultType, null included, skip the switch and get null,
            // so the binding receives no brush.
            if (value is WordQuizResultViewModel.QuizResultType)
            {
                // Each case returns at once; an enum value outside these six falls through to the
                // null return below.
                switch ((WordQuizResultViewModel.QuizResultType)value)
                {
                    case WordQuizResultViewModel.QuizResultType.RightEven:
                        return RightEvenColor;
                    case WordQuizResultViewModel.QuizResultType.RightOdd:
                        return RightOddColor;

                    case WordQuizResultViewModel.QuizResultType.WrongEven:
                        return WrongEvenColor;
                    case WordQuizResultViewModel.QuizResultType.WrongOdd:
                        return WrongOddColor;

                    case WordQuizResultViewModel.QuizResultType.UnasweredEven:
                        return UnasweredEvenColor;
                    case WordQuizResultViewModel.QuizResultType.UnasweredOdd:
                        return UnasweredOddColor;
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No reverse mapping exists, so a two-way binding gets null back.
            return null;
        }
    }
}
