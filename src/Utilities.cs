using System.Collections.Generic;
using UnityEngine;

public static class Utilities
{
    private static readonly string[] days = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
    private static readonly string[] months = { "January", "February", "March", "April", "May", "June",
        "July", "August", "September", "October", "November", "December" };

    /// <summary>
    /// Shuffles the array in place and returns it.
    /// </summary>
    public static GameObject[] shuffle(GameObject[] array)
    {
        for (int i = array.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            GameObject temp = array[i];
            array[i] = array[j];
            array[j] = temp;
        }
        return array;
    }

    /// <summary>
    /// The index of a random entry equal to value, or -1 when none is.
    /// </summary>
    public static int getRandomElement(int[] array, int value)
    {
        List<int> matches = new List<int>();
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == value)
            {
                matches.Add(i);
            }
        }
        if (matches.Count == 0)
        {
            return -1;
        }
        return matches[Random.Range(0, matches.Count)];
    }

    public static string FirstCharToUpper(string input)
    {
        return input.Substring(0, 1).ToUpper() + input.Substring(1);
    }

    /// <summary>
    /// TimeManager counts days of the week 1 to 7, starting on Monday.
    /// </summary>
    public static string getDayByNumber(int day)
    {
        return days[day - 1];
    }

    /// <summary>
    /// TimeManager counts months 1 to 12.
    /// </summary>
    public static string getMonthByNumber(int month)
    {
        return months[month - 1];
    }
}
