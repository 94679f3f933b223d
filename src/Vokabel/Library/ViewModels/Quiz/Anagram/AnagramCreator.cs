/*
 * Produces the letter order for the anagram quiz as a permutation of the indices 0 to count-1.
 * createSmartAnagram builds the identity array and shuffles it by swapping each slot with a random
 * one. setupSmartAnagramPosition then moves values so that each value i lies within the first
 * i+maxDiff slots. With maxDiff set to the quiz's five buttons, this keeps the letter needed next
 * among the slots already shown.
 */
using System;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Anagram
{
    class AnagramCreator
    {
        public static int[] createNumericArray(int count)
        {
            int[] array = new int[count];

            for (int i = 0; i < count; i++)
            {
                array[i] = i;
            }

            return array;
        }

        public static void shuffleArray(int[] array)
        {
            Random randomGenerator = new Random();

            for (int i = 0; i < array.Length; i++)
            {
                int switchPosition = randomGenerator.Next(array.Length);

                int tempValue = array[i];
                array[i] = array[switchPosition];
                array[switchPosition] = tempValue;
            }
        }

        public static int findPosition(int value, int[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == value)
                {
                    return i;
                }
            }

            return -1;
        }

        public static int[] createSmartAnagram(int count, int maxDiff)
        {
            int[] array = createNumericArray(count);

            shuffleArray(array);

            setupSmartAnagramPosition(array, maxDiff);

            return array;
        }

        public static void setupSmartAnagramPosition(int[] array, int maxDiff)
        {
            // When the array is no longer than maxDiff, every slot already lies inside every
            // value's window.
            if (array.Length <= maxDiff)
            {
                return;
            }

            Random randomGenerator = new Random();
            int size = array.Length;
            int[] positions = new int[size];

            // Values from size-maxDiff upward are skipped because their window covers the whole
            // array; with 7 slots and maxDiff 5, only values 0 and 1 are checked.
            for (int i = 0; i < (size - maxDiff); i++)
            {
                // First find where it is.
                int position = findPosition(i, array);

                if (position < (i + maxDiff))
                {
                    continue;
                }

                int count = 0;
                // A slot qualifies if its value may move out to position: either position is still
                // inside that value's own window, or the value is above i and a later pass places
                // it. Only i values are below i, so at least maxDiff slots qualify.
                for (int j = 0; j < (i + maxDiff); j++)
                {
                    int maxValue = array[j] + maxDiff - 1;

                    if (position <= maxValue || array[j] > i)
                    {
                        positions[count] = j;
                        count++;
                    }
                }

                int selected = positions[randomGenerator.Next(count)];

                int tempValue = array[selected];
                array[selected] = array[position];
                array[position] = tempValue;
            }
        }
    }
}
