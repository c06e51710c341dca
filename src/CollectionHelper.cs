/*
 * Array helpers that sort in place, search and project through caller-supplied delegates.
 */
using System;

/// <summary>
/// Array 辅助方法的集合
/// </summary>
public static class CollectionHelper
{
    /// <summary>
    /// 指定条件的 委托
    /// </summary>
    public delegate bool FindHandler<T>(T item);

    /// <summary>
    /// 选择数组中某一特定值的 委托
    /// </summary>
    public delegate TKey SelectHandler<TSource, TKey>(TSource source);

    /// <summary>
    /// 将数组按指定条件排序
    /// </summary>
    public static void OrderBy<T, TKey>(T[] array, SelectHandler<T, TKey> handler) where TKey : IComparable<TKey>
    {
        // Exchange sort: each pass leaves the smallest remaining key at index i, using O(n²)
        // comparisons with two selector calls each. Equal keys can change order: [2a, 2b, 1]
        // becomes [1, 2b, 2a].
        for (int i = 0; i < array.Length - 1; i++)
        {
            for (int j = i + 1; j < array.Length; j++)
            {
                if (handler(array[i]).CompareTo(handler(array[j])) > 0)
                {
                    T temp = array[i];
                    array[i] = array[j];
                    array[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// 将数组按指定条件 倒序 排序
    /// </summary>
    public static void OrderByDescending<T, TKey>(T[] array, SelectHandler<T, TKey> handler) where TKey : IComparable
    {
        for (int i = 0; i < array.Length - 1; i++)
        {
            for (int j = i + 1; j < array.Length; j++)
            {
                // Same pass with the test flipped, so the largest remaining key ends up at index
                // i.
                if (handler(array[i]).CompareTo(handler(array[j])) < 0)
                {
                    T temp = array[i];
                    array[i] = array[j];
                    array[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// 在数组中查找满足条件的第一个元素值
    /// </summary>
    public static T Find<T>(T[] array, FindHandler<T> handler)
    {
        foreach (var item in array)
        {
            if (handler(item)) return item;
        }
        // No match, or an empty array, returns default(T), which looks the same as a matching
        // element equal to default(T).
        return default(T);
    }


    /// <summary>
    /// 查找数组中满足指定条件的所有值
    /// </summary>
    public static T[] FindAll<T>(T[] array, FindHandler<T> handler)
    {
        System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
        foreach (var item in array)
        {
            if (handler(item)) list.Add(item);
        }

        // Returns null, not an empty array, when nothing matches, so callers must check for null
        // before using the result.
        return list.Count > 0 ? list.ToArray() : null;
    }


    /// <summary>
    /// 选择出数组中对应条件的所有值
    /// </summary>
    public static TKey[] Select<T, TKey>(T[] array, SelectHandler<T, TKey> handler)
    {
        // The result has the same length and order as the input.
        TKey[] result = new TKey[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            result[i] = handler(array[i]);
        }
        return result;
    }
}
