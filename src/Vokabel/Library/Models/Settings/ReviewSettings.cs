using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Utilities;

namespace com.minera.Mvvm.Vokabel.Library.Models.Settings
{
    /// <summary>
    /// This class is stores informaion on how often the user has launch the application - to figure when
    /// to ask for a review.
    /// </summary>
    public class ReviewSettings : BaseViewModel
    {
        /// <summary>
        /// True if it is suitable to ask for a review.
        /// </summary>
        public static bool AskForReview = false;

        /// <summary>
        /// How often have the user launched the application?
        /// </summary>
        public static int LaunchCount
        {
            get
            {
                // Missing values read as 0, and the full int range is accepted.
                return IoC.Resolve<ISettingsTypeResolver>().RoamingSettings.ValueAsInt32("LaunchCount", 0, int.MinValue, int.MaxValue);
            }

            set
            {
                IoC.Resolve<ISettingsTypeResolver>().RoamingSettings["LaunchCount"] = value;
            }
        }

        /// <summary>
        /// The minimum number of times the application should be launched before it is considered time to ask for a review.
        /// </summary>
        public const int LaunchCountBeforeAskForReview = 50;

        /// <summary>
        /// True when a review may be asked for: AskForReview is set, or the application has been
        /// launched at least LaunchCountBeforeAskForReview times.
        /// </summary>
        public static bool ShouldSuggestReview()
        {
            return AskForReview || LaunchCount >= LaunchCountBeforeAskForReview;
        }

        /// <summary>
        /// This value is set to true, if the user should be ask to review, and then the user has answered that he may want to review the application.
        /// </summary>
        public static bool MayWantToReview
        {
            get
            {
                // Defaults to true, so a user who has never answered counts as possibly wanting to
                // review.
                return IoC.Resolve<ISettingsTypeResolver>().RoamingSettings.ValueAsBool("MayWantToReview", true);
            }

            set
            {
                IoC.Resolve<ISettingsTypeResolver>().RoamingSettings["MayWantToReview"] = value;
            }
        }
    }
}
