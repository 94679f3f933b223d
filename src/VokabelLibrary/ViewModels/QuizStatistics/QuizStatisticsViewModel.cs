/*
 * Computes the stars earned today, this week, the previous week, this month and the previous month
 * by summing quiz results from the history manager resolved through IoC. OnNavigatedTo calls
 * Update, which recomputes all five totals each time the view is shown. Each total covers a
 * half-open range from one local midnight up to the next boundary. The previous-week and
 * previous-month totals also drive localized sentences, whose change notifications are raised
 * together with their numbers.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Resources;
using System;
using System.Globalization;
using System.Linq;
using VokabelLibrary.Utilities;

namespace VokabelLibrary.ViewModels.QuizStatistics
{
    public class QuizStatisticsViewModel : SerializableBaseViewModel, IViewModelNavigatedTo
    {
        int _StarsToday;
        int _StarsThisWeek;
        int _StarsPreviousWeek;
        int _StarsThisMonth;
        int _StarsPreviousMonth;

        public QuizStatisticsViewModel()
        {

        }

        public int StarsToday
        {
            get { return _StarsToday; }
            set
            {
                Set(ref _StarsToday, value);
            }
        }

        public int StarsThisWeek
        {
            get { return _StarsThisWeek; }
            set
            {
                Set(ref _StarsThisWeek, value);
            }
        }

        public int StarsPreviousWeek
        {
            get { return _StarsPreviousWeek;}
            set
            {
                if (Set(ref _StarsPreviousWeek, value))
                {
                    RaisePropertyChanged(nameof(StarsPreviousWeekString));
                }
            }
        }

        public string StarsPreviousWeekString
        {
            get
            {
                return CreateScoreString(true, StarsPreviousWeek);
            }
        }

        public int StarsThisMonth
        {
            get { return _StarsThisMonth; }
            set
            {
                Set(ref _StarsThisMonth, value);
            }
        }

        public int StarsPreviousMonth
        {
            get { return _StarsPreviousMonth; }
            set
            {
                if (Set(ref _StarsPreviousMonth, value))
                {
                    RaisePropertyChanged(nameof(StarsPreviousMonthString));
                }
            }
        }

        public string StarsPreviousMonthString
        {
            get
            {
                return CreateScoreString(false, StarsPreviousMonth);
            }
        }

        /// <summary>
        /// Picks the week or month prefix and appends a phrase for zero, one or many. For a score
        /// of 5, the plural format string receives 5 as its argument.
        /// </summary>
        string CreateScoreString(bool lastWeek, int score)
        {
            string s = lastWeek ?
                Strings.Instance.Start_ScorePanel_LastWeek :
                Strings.Instance.Start_ScorePanel_LastMonth;

            if (score == 0)
            {
                s += $" {Strings.Instance.Start_ScorePanel_LastScoreNone}";
            }
            else if (score == 1)
            {
                s += $" {Strings.Instance.Start_ScorePanel_LastScoreOne}";
            }
            else
            {
                s += $" {String.Format(Strings.Instance.Start_ScorePanel_LastScoreMultiple, score)}";
            }

            return s;
        }

        DateTime FirstDateNextWeek { get => FirstDateThisWeek.AddDays(7); }

        /// <summary>
        /// Steps back one day at a time from today until it reaches the culture's first day of the
        /// week. With Monday as the first day and today a Thursday, it steps back three days. It
        /// takes at most six steps and returns today itself when today is that day.
        /// </summary>
        DateTime FirstDateThisWeek
        {
            get
            {
                DayOfWeek firstDayWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;

                DateTime retVal = DateTime.Today;

                while (retVal.DayOfWeek != firstDayWeek)
                {
                    retVal = retVal.AddDays(-1);
                }

                return retVal;
            }
        }

        DateTime FirstDatePreviousWeek { get => FirstDateThisWeek.AddDays(-7); }

        /// <summary>
        /// Midnight on the first of the current month. AddMonths handles the year rollover, so in
        /// January the previous month starts on 1 December of the prior year.
        /// </summary>
        DateTime FirstDateThisMonth
        {
            get
            {
                DateTime dt = DateTime.Today;
                return new DateTime(dt.Year, dt.Month, 1);
            }
        }

        DateTime FirstDateNextMonth { get => FirstDateThisMonth.AddMonths(1); }
        DateTime FirstDatePreviousMonth { get => FirstDateThisMonth.AddMonths(-1); }

        /// <summary>
        /// Converts the local boundaries to UTC because stored ticks come from DateTime.UtcNow. The
        /// start is included and the end excluded, so a result exactly at midnight counts only for
        /// the new day.
        /// </summary>
        int CalculateStarsBetween(DateTime firstDateTime, DateTime lastDateTime)
        {
            // Resolved on each call, so it reads whatever History the manager holds at that
            // moment, which may still be empty if Read has not finished.
            QuizSummaryHistoryManager manager = IoC.Resolve<QuizSummaryHistoryManager>();

            firstDateTime = firstDateTime.ToUniversalTime();
            lastDateTime = lastDateTime.ToUniversalTime();

            return manager.History.Data
                .Where((a) => a.EventTime >= firstDateTime && a.EventTime < lastDateTime)
                .Sum((a) => a.Result);
        }

        void Update()
        {
            StarsToday = CalculateStarsBetween(DateTime.Today, DateTime.Today.AddDays(1));
            StarsThisWeek = CalculateStarsBetween(FirstDateThisWeek, FirstDateNextWeek);
            // The previous week ends where this week begins, so no result falls in both totals.
            StarsPreviousWeek = CalculateStarsBetween(FirstDatePreviousWeek, FirstDateThisWeek);
            StarsThisMonth = CalculateStarsBetween(FirstDateThisMonth, FirstDateNextMonth);
            StarsPreviousMonth = CalculateStarsBetween(FirstDatePreviousMonth, FirstDateThisMonth);
        }

        /// <summary>
        /// Every navigation recomputes the totals, since nothing is kept between visits.
        /// </summary>
        public void OnNavigatedTo(NavigationToReason navigationReason)
        {
            Update();
        }
    }
}
