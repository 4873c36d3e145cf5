/*
 * Array helpers that pick a random element using Unity's generator and build a reversed copy.
 */
using System;

namespace Braravex.Extensions
{
    using UnityEngine;

    public static class ArrayExtensions
    {
        public static T Random<T>(this T[] array)
        {
            if (array.Length == 0)
                return default(T);
            // The integer Range overload excludes its upper bound, so the pick is always a valid
            // index.
            return array[UnityEngine.Random.Range(0, array.Length)];
        }

        public static T[] Reverse<T>(this T[] array)
        {
            // Builds a new array and leaves the input unchanged.
            T[] reversedArray = new T[array.Length];

            for (int i = 0; i < array.Length; i++)
            {
                int reversedIndex = array.Length - i - 1;
                reversedArray[i] = array[reversedIndex];
            }

            return reversedArray;
        }
    }
}
