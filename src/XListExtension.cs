/*
 * Extension helpers for lists, arrays, sorted lists and strings: shallow copies (as is, reversed
 * or shuffled), random picks, adding or removing whole lists and bounded slices. The copies hold
 * the same item references as the source, and all randomness comes from UnityEngine.Random.
 */
using System.Collections.Generic;
using UnityEngine;

public static class XListExtension
{
    public static List<T> Clone<T>(this List<T> thisList)
    {
        return new List<T>(thisList);
    }

    public static List<T> CloneReversed<T>(this List<T> thisList)
    {
        List<T> result = new List<T>(thisList);
        result.Reverse();
        return result;
    }

    public static List<T> CloneRandomlyArranged<T>(this List<T> thisList)
    {
        List<T> result = new List<T>(thisList);
        // Fisher–Yates shuffle from the last index down: slot i swaps with a random j in 0..i,
        // since the int Random.Range excludes its maximum. With 3 items, i=2 picks from 0..2, then
        // i=1 from 0..1, and slot 0 keeps what is left.
        for (int i = result.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T item = result[i];
            result[i] = result[j];
            result[j] = item;
        }
        return result;
    }

    /// <summary>
    /// A random item; the default value for an empty list.
    /// </summary>
    public static T GetRandomItem<T>(this List<T> thisList)
    {
        if (thisList.Count == 0)
            return default(T);
        return thisList[Random.Range(0, thisList.Count)];
    }

    public static void Add<T>(this List<T> thisList, List<T> items)
    {
        thisList.AddRange(items);
    }

    /// <summary>
    /// Removes each of the items once.
    /// </summary>
    public static void Remove<T>(this List<T> thisList, List<T> items)
    {
        foreach (T item in items)
        {
            // List.Remove drops only the first equal item and ignores missing ones, so an item
            // listed twice in items removes two copies.
            thisList.Remove(item);
        }
    }

    public static void AddIfDoesNotContain<T>(this List<T> thisList, List<T> items)
    {
        foreach (T item in items)
        {
            // thisList is checked as it grows, so an item repeated in items is added once.
            if (thisList.Contains(item) == false)
                thisList.Add(item);
        }
    }

    public static T FirstItem<T>(this List<T> thisList)
    {
        return thisList[0];
    }

    public static T LastItem<T>(this List<T> thisList)
    {
        return thisList[thisList.Count - 1];
    }

    public static void RemoveFirstItem<T>(this List<T> thisList)
    {
        thisList.RemoveAt(0);
    }

    /// <summary>
    /// count items from index on, fewer where the list ends first.
    /// </summary>
    public static List<T> Subset<T>(this List<T> thisList, int index, int count)
    {
        // With 5 items, index 3 and count 10 this is GetRange(3, 2). An index past Count makes the
        // count negative, and GetRange throws.
        return thisList.GetRange(index, System.Math.Min(count, thisList.Count - index));
    }

    public static List<T> ToList<T>(this T[] thisArray)
    {
        return new List<T>(thisArray);
    }

    public static T GetRandomItem<T>(this T[] thisArray)
    {
        // Unlike the list version there is no empty check: an empty array gives index 0 and the
        // indexer throws.
        return thisArray[Random.Range(0, thisArray.Length)];
    }

    public static List<TValue> ValuesToList<TKey, TValue>(this SortedList<TKey, TValue> thisList)
    {
        return new List<TValue>(thisList.Values);
    }

    public static string Append(this string thisString, string value)
    {
        return thisString + value;
    }
}
