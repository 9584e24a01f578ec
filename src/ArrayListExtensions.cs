/*
 * Typed copies of an ArrayList (PlatformManager fills its spawn pool with one).
 */
using System.Collections;
using System.Collections.Generic;

public static class ArrayListExtensions
{
    public static List<T> ToList<T>(this ArrayList list)
    {
        List<T> typedList = new List<T>(list.Count);
        foreach (object item in list)
        {
            typedList.Add((T)item);
        }
        return typedList;
    }
}
