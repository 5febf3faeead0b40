/*
 * Exposes the static System.Array search, clear, copy and sort methods as extension methods on
 * typed arrays, so they can be called as array.Sort() and the like. Each method passes its
 * arguments through unchanged, so range checks, null handling and exceptions are those of
 * System.Array. The predicate overloads of IndexOf map onto Array.FindIndex.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ConstrainedExecution;
using System.Security;

public static class ArrayExtensions {
    /// <summary>
    /// The array must already be sorted by the same ordering. A miss returns the bitwise complement
    /// of the insertion index: searching for 4 in {1, 3, 5} gives ~2, which is -3.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
    public static int BinarySearch<T>(this T[] array, T value) {
        return Array.BinarySearch(array, value);
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
    public static int BinarySearch<T>(this T[] array, T value, IComparer<T> comparer) {
        return Array.BinarySearch(array, value, comparer);
    }

    /// <summary>
    /// Searches only the length elements starting at index, and that range must lie inside the
    /// array.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
    public static int BinarySearch<T>(this T[] array, int index, int length, T value) {
        return Array.BinarySearch(array, index, length, value);
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
    public static int BinarySearch<T>(this T[] array, int index, int length, T value, IComparer<T> comparer) {
        return Array.BinarySearch(array, index, length, value, comparer);
    }

    /// <summary>
    /// Resets every element to default(T). Because array.Length is read first, a null array fails
    /// here before Array.Clear is reached.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static void Clear<T>(this T[] array) {
        Array.Clear(array, 0, array.Length);
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static void Clear<T>(this T[] array, int index, int length) {
        Array.Clear(array, index, length);
    }

    /// <summary>
    /// Unlike a plain copy, either all length elements are copied or the destination is left
    /// unchanged when the copy does not complete.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static void ConstrainedCopy<T>(this T[] sourceArray, int sourceIndex, T[] destinationArray, int destinationIndex, int length) {
        Array.ConstrainedCopy(sourceArray, sourceIndex, destinationArray, destinationIndex, length);
    }

    /// <summary>
    /// Compares with the type's default equality and returns -1 when the value is absent.
    /// </summary>
    public static int IndexOf<T>(this T[] array, T value) {
        return Array.IndexOf(array, value);
    }

    public static int IndexOf<T>(this T[] array, T value, int startIndex) {
        return Array.IndexOf(array, value, startIndex);
    }

    public static int IndexOf<T>(this T[] array, T value, int startIndex, int count) {
        return Array.IndexOf(array, value, startIndex, count);
    }

    /// <summary>
    /// Named IndexOf but forwards to Array.FindIndex, so it returns the first index whose element
    /// satisfies match, or -1.
    /// </summary>
    public static int IndexOf<T>(this T[] array, Predicate<T> match) {
        return Array.FindIndex(array, match);
    }

    public static int IndexOf<T>(this T[] array, int startIndex, Predicate<T> match) {
        return Array.FindIndex(array, startIndex, match);
    }

    public static int IndexOf<T>(this T[] array, int startIndex, int count, Predicate<T> match) {
        return Array.FindIndex(array, startIndex, count, match);
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
    public static int LastIndexOf<T>(this T[] array, T value) {
        return Array.LastIndexOf(array, value);
    }

    /// <summary>
    /// Searches backward from startIndex toward the start of the array.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
    public static int LastIndexOf<T>(this T[] array, T value, int startIndex) {
        return Array.LastIndexOf(array, value, startIndex);
    }

    /// <summary>
    /// Covers the count elements ending at startIndex, so startIndex 5 with count 3 scans indices
    /// 5, 4 and 3.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail), SecuritySafeCritical]
    public static int LastIndexOf<T>(this T[] array, T value, int startIndex, int count) {
        return Array.LastIndexOf(array, value, startIndex, count);
    }

    /// <summary>
    /// Returns the last index whose element satisfies match, or -1 if none does.
    /// </summary>
    public static int FindLastIndex<T>(this T[] array, Predicate<T> match) {
        return Array.FindLastIndex(array, match);
    }

    public static int FindLastIndex<T>(this T[] array, int startIndex, Predicate<T> match) {
        return Array.FindLastIndex(array, startIndex, match);
    }

    public static int FindLastIndex<T>(this T[] array, int startIndex, int count, Predicate<T> match) {
        return Array.FindLastIndex(array, startIndex, count, match);
    }

    /// <summary>
    /// Array.Sort is not stable, so elements that compare equal may change their relative order.
    /// </summary>
    [ReliabilityContract(Consistency.MayCorruptInstance, Cer.MayFail)]
    public static void Sort<T>(this T[] array) {
        Array.Sort(array);
    }

    [ReliabilityContract(Consistency.MayCorruptInstance, Cer.MayFail)]
    public static void Sort<T>(this T[] array, int index, int length) {
        Array.Sort(array, index, length);
    }

    [ReliabilityContract(Consistency.MayCorruptInstance, Cer.MayFail)]
    public static void Sort<T>(this T[] array, IComparer<T> comparer) {
        Array.Sort(array, comparer);
    }

    [ReliabilityContract(Consistency.MayCorruptInstance, Cer.MayFail), SecuritySafeCritical]
    public static void Sort<T>(this T[] array, int index, int length, IComparer<T> comparer) {
        Array.Sort(array, index, length, comparer);
    }

    /// <summary>
    /// The comparison delegate must return a negative number, zero or a positive number for less,
    /// equal or greater.
    /// </summary>
    public static void Sort<T>(this T[] array, Comparison<T> comparison) {
        Array.Sort(array, comparison);
    }
}
