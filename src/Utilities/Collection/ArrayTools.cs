/*
 * Shuffles lists and arrays in place with the Fisher–Yates method, using one shared Random unless
 * the caller supplies one.
 */
using System;
using System.Collections.Generic;

namespace com.minera.Mvvm.Utilities.Collection
{
    public static class ArrayTools
    {
        private static Random rng = new Random();

        public static void Shuffle<T>(this IList<T> list)
        {
            Shuffle(list, rng);
        }

        public static void Shuffle<T>(this IList<T> list, Random r)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                // Position n swaps with a random index from 0 to n inclusive; for 3 items n takes
                // 2 then 1, and lists of 0 or 1 items stay unchanged.
                int k = r.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
        public static void Shuffle<T>(this T[] list)
        {
            Shuffle(list, rng);
        }

        public static void Shuffle<T>(this T[] list, Random r)
        {
            int n = list.Length;
            while (n > 1)
            {
                n--;
                int k = r.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
