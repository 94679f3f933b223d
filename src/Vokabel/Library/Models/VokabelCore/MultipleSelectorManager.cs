/*
 * Keeps a yes/no selection flag for each of a fixed number of positions, plus a running count of
 * selected positions, so counting and the all-selected check need no scan. The count stays correct
 * only because every change goes through toggleSelection or selectAll; setSelection and
 * clearSelection toggle only when the flag would actually change. Positions outside 0 to count-1
 * are ignored by the changing methods and read as not selected.
 */
namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    /// <summary>
    /// This class is not thread-safe!
    /// </summary>
    public class MultipleSelectorManager
    {
        /// <summary>
        /// Must equal the number of true entries in mSelectionStatus. A subclass that writes the
        /// array directly has to adjust this count as well.
        /// </summary>
        protected int mSelectedCount;
        protected bool[] mSelectionStatus;

        public MultipleSelectorManager(int count)
        {
            // The number of positions is fixed here; a negative count makes the array creation
            // throw.
            mSelectionStatus = new bool[count];
            mSelectedCount = 0;
        }

        public bool isSelected(int pos)
        {
            if (!isValidPos(pos))
                return false;

            return mSelectionStatus[pos];
        }

        /// <summary>
        /// Returns whether any position is selected afterwards, not whether this call changed
        /// anything. Selecting an already selected position leaves the count alone.
        /// </summary>
        public bool setSelection(int pos)
        {
            if (isValidPos(pos))
            {
                if (!mSelectionStatus[pos])
                    return toggleSelection(pos);
            }

            return hasSelections();
        }

        public bool clearSelection(int pos)
        {
            if (isValidPos(pos))
            {
                if (mSelectionStatus[pos])
                    return toggleSelection(pos);
            }

            return hasSelections();
        }

        public bool toggleSelection(int pos)
        {
            if (isValidPos(pos))
            {
                mSelectionStatus[pos] = !mSelectionStatus[pos];

                // The count follows the new flag value; for example, flags [F,T,F] with count 1,
                // after toggling position 0, become [T,T,F] with count 2.
                if (mSelectionStatus[pos])
                    mSelectedCount++;
                else
                mSelectedCount--;
            }

            return hasSelections();
        }

        bool hasSelections()
        {
            return (mSelectedCount > 0);
        }

        public int getSelectedCount()
        {
            return mSelectedCount;
        }

        protected bool isValidPos(int pos)
        {
            if (pos >= 0 && pos < mSelectionStatus.Length)
                return true;
            return false;
        }

        /// <summary>
        /// With zero positions, 0 == 0 makes this true.
        /// </summary>
        public bool isAllSelected()
        {
            return (mSelectedCount == mSelectionStatus.Length);
        }

        public void selectAll()
        {
            for (int i = 0; i < mSelectionStatus.Length; i++)
                mSelectionStatus[i] = true;
            // Assigned directly, which matches since every flag is now true.
            mSelectedCount = mSelectionStatus.Length;
        }

        /// <summary>
        /// Scans from the start; -1 when nothing is selected.
        /// </summary>
        public int getFirstSelectedPos()
        {
            for (int i = 0; i < mSelectionStatus.Length; i++)
            {
                if (mSelectionStatus[i])
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Scans from the end; -1 when nothing is selected.
        /// </summary>
        public int getLastSelectedPos()
        {
            for (int i = mSelectionStatus.Length - 1; i >= 0; i--)
            {
                if (mSelectionStatus[i])
                    return i;
            }

            return -1;
        }
    } // Class.
}
