/*
 * Reads the data file path from the first argument and prints each SmallLook figure for it,
 * pairing every list of labels with its list of values, then the network state from ServiceHelper.
 */
using System;
using System.Collections.Generic;
using SmallLook;

// Prints SmallLook's figures for the data file named on the command line.
class Program
{
    static string Join<T>(List<T> list)
    {
        // A list that TimeCounter returns as null, as it does for a missing file, prints as a
        // dash.
        return list == null ? "-" : string.Join(", ", list);
    }

    static void Main(string[] args)
    {
        string file = args[0];
        // Taken once so that the month lookup uses this year and month.
        DateTime now = DateTime.Now;
        Console.WriteLine("今日上网: " + TimeCounter.CountToday(file));
        Console.WriteLine("上次上网: " + TimeCounter.CountLast(file));
        Console.WriteLine("今日各次: " + Join(TimeCounter.GetTodayEveryFirstIn(file)) + " / " + Join(TimeCounter.GetTodayList(file)) + " 分");
        Console.WriteLine("各月: " + Join(TimeCounter.GetMonthList(file)) + " / " + Join(TimeCounter.GetMonthHourList(file)) + " 时");
        Console.WriteLine("各年: " + Join(TimeCounter.GetYearList(file)) + " / " + Join(TimeCounter.GetYearHourList(file)) + " 时");
        Console.WriteLine("本月各日: " + Join(TimeCounter.GetEveryDayDateInMonth(file, now.Year, now.Month)) + " / " + Join(TimeCounter.GetEverydayInMonth(file, now.Year, now.Month)) + " 时");
        Console.WriteLine("今日开机: " + TimeCounter.CounterTodayComputerTime(file) + " 秒");
        Console.WriteLine("网络连接: " + ServiceHelper.IsNetLinked());
    }
}
