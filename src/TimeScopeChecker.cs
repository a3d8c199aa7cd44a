/*
 * Decides whether a stored timestamp lies more than a fixed span in the past, using flat spans of
 * 24, 168 and 720 hours rather than calendar boundaries. Timestamps arrive as longs produced by
 * DateTime.ToBinary. Test logs one boolean per case, written so that each line prints True when
 * the expectation holds. It also checks that TimeScope orders Today before Week before AllTime.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class TimeScopeChecker : MonoBehaviour {

	public static bool IsNowNewDay(long dateTimeBinary)
	{
		var datetime = DateTime.FromBinary(dateTimeBinary);
		// CompareTo returns 1 only when the cutoff is later than the stored time, so the result is
		// true only for moments strictly older than 24 hours. For example, a value stored 25 hours
		// ago sits before the cutoff of now minus 24 hours and gives true, while 23 hours ago
		// gives false.
		return DateTime.Now.AddHours(-24f).CompareTo(datetime) == 1;
	}

    public static bool IsNowNewWeek(long dateTimeBinary)
    {
        var datetime = DateTime.FromBinary(dateTimeBinary);
        return DateTime.Now.AddHours(-168f).CompareTo(datetime) == 1;
    }

    public static bool IsNowNewMonth(long dateTimeBinary)
    {
        var datetime = DateTime.FromBinary(dateTimeBinary);
        // A month is a flat 30 days here (720 hours), whatever the length of the calendar month.
        return DateTime.Now.AddHours(-720f).CompareTo(datetime) == 1;
    }

    public static void Test()
    {
        Debug.Log("===TEST===");

		Debug.Log (!IsNowNewDay (DateTime.Now.ToBinary ()));
		Debug.Log (IsNowNewDay (DateTime.Now.AddDays (-1).ToBinary ()));
		Debug.Log (IsNowNewDay (DateTime.Now.AddDays (-2).ToBinary ()));
		Debug.Log (IsNowNewDay (DateTime.Now.AddDays (-2).ToBinary ()));
		Debug.Log (IsNowNewDay (DateTime.Now.AddYears (-1).ToBinary ()));

		Debug.Log (!IsNowNewDay (DateTime.Now.AddHours (-1).ToBinary ()));
		Debug.Log (!IsNowNewDay (DateTime.Now.AddHours (-23).ToBinary ()));
		// The timestamp is taken a moment before the method reads DateTime.Now, so an exact
		// 24-hour gap already falls before the cutoff and logs True.
		Debug.Log (IsNowNewDay (DateTime.Now.AddHours (-24).ToBinary ()));
		Debug.Log (!IsNowNewDay (DateTime.Now.AddMinutes (-60 * 24 + 1).ToBinary ()));
		Debug.Log (IsNowNewDay (DateTime.Now.AddMinutes (-60 * 24).ToBinary ()));
		Debug.Log (IsNowNewDay (DateTime.Now.AddMinutes (-60 * 24 - 1).ToBinary ()));

        Debug.Log(!IsNowNewWeek(DateTime.Now.ToBinary()));
        Debug.Log(!IsNowNewWeek(DateTime.Now.AddDays(-1).ToBinary()));
        Debug.Log(!IsNowNewWeek(DateTime.Now.AddDays(-2).ToBinary()));
        Debug.Log(!IsNowNewWeek(DateTime.Now.AddDays(-3).ToBinary()));
        Debug.Log(!IsNowNewWeek(DateTime.Now.AddDays(-4).ToBinary()));
        Debug.Log(!IsNowNewWeek(DateTime.Now.AddDays(-5).ToBinary()));
        Debug.Log(!IsNowNewWeek(DateTime.Now.AddDays(-6).ToBinary()));
        Debug.Log(IsNowNewWeek(DateTime.Now.AddDays(-7).ToBinary()));

        Debug.Log(!IsNowNewWeek(DateTime.Now.AddHours(-167).ToBinary()));
        Debug.Log(IsNowNewWeek(DateTime.Now.AddHours(-168).ToBinary()));
        Debug.Log(IsNowNewWeek(DateTime.Now.AddHours(-169).ToBinary()));
        Debug.Log(IsNowNewWeek(DateTime.Now.AddDays(-8).ToBinary()));
        Debug.Log(IsNowNewWeek(DateTime.Now.AddDays(-9).ToBinary()));
        Debug.Log(IsNowNewWeek(DateTime.Now.AddDays(-13).ToBinary()));
        Debug.Log(IsNowNewWeek(DateTime.Now.AddDays(-14).ToBinary()));
        Debug.Log(IsNowNewWeek(DateTime.Now.AddYears(-1).ToBinary()));

        Debug.Log(TimeScope.Today.CompareTo(TimeScope.Week) == -1);
        Debug.Log(TimeScope.Today.CompareTo(TimeScope.AllTime) == -1);
        Debug.Log(TimeScope.Week.CompareTo(TimeScope.AllTime) == -1);

        Debug.Log("===TEST===");
    }
}
