/*
 * Calls the rating dialog, and when ShowRatingReviewDialog returns true it clears
 * ReviewSettings.MayWantToReview. Either way the dialog's result is passed back to the caller.
 */
using com.minera.Mvvm.Vokabel.Library.Models.Settings;
using System;
using System.Threading.Tasks;

namespace VokabelLibrary.Utilities
{
    class ReviewHelper
    {
        public static async Task<bool> ManageShowRatingReviewDialog()
        {
            if (await ShowRatingReviewDialog())
            {
                ReviewSettings.MayWantToReview = false;
                return true;
            }

            return false;
        }

        public static async Task<bool> ShowRatingReviewDialog()
        {
            return await Task.FromResult(false);
        }
    }
}
