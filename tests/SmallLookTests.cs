/*
 * Writes small data files of year, month, day and item elements to the working folder and checks
 * the figures that SmallLook's TimeCounter draws from them, plus a few from 上网时间.TimeCounter.
 * ProgramTests also uses Item and Day to build its files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SmallLook;
using Xunit;

namespace Tests
{
    public class SmallLookTests : InTempFolder
    {
        /// <summary>
        /// Read once, so every item of a run carries the same in and out time.
        /// </summary>
        internal static readonly DateTime Today = DateTime.Now;

        // A closed item of the given length; -1 gives an open one, without out and sum.
        internal static string Item(int sum)
        {
            // In and out are the same time; only sum sets the length.
            return sum < 0 ? "<item><in>" + Today + "</in></item>" : "<item><in>" + Today + "</in><out>" + Today + "</out><sum>" + sum + "</sum></item>";
        }

        internal static string Day(int year, int month, int day, params int[] sums)
        {
            string items = "";
            foreach (int sum in sums)
                items += Item(sum);
            // Each call wraps its day in its own year and month elements.
            return "<year value='" + year + "'><month value='" + month + "'><day value='" + day + "'>" + items + "</day></month></year>";
        }

        internal static string Write(params string[] years)
        {
            File.WriteAllText("data.xml", "<JaldaRel>" + string.Join("", years) + "</JaldaRel>");
            return "data.xml";
        }

        [Theory]
        [InlineData(new[] { 60, 3725 })]
        [InlineData(new[] { 60, 3725, -1 })]
        public void AnOpenLastItemIsLeftOutOfTodaysFigures(int[] sums)
        {
            // 60 + 3725 = 3785 s, which is 1时3分5秒. The last item, 3725 s, is 1时2分5秒, and the
            // minutes list is 1 and about 62.08.
            string file = Write(Day(Today.Year, Today.Month, Today.Day, sums));
            Assert.Equal("1时3分5秒", TimeCounter.CountToday(file));
            Assert.Equal("1时2分5秒", TimeCounter.CountLast(file));
            Assert.Equal(3785, TimeCounter.CountTodaySecond(file));
            Assert.Equal(new List<double> { 1, 3725 / 60.0 }, TimeCounter.GetTodayList(file));
            // The list of first-in times counts the open item too, unlike the figures above.
            Assert.Equal(sums.Length, TimeCounter.GetTodayEveryFirstIn(file).Count);
            Assert.Equal(new List<double> { 60 / 3600.0 + 3725 / 3600.0 }, TimeCounter.GetMonthHourList(file));
        }

        [Fact]
        public void WithNoItemTodayTheLastDaysLastSessionIsTheLastAndNoneIsTodays()
        {
            DateTime yesterday = Today.AddDays(-1);
            // Yesterday's two items are 600 and 1200 s. Nothing counts for today, and in both
            // namespaces the last session is the 1200 s one.
            string file = Write(Day(yesterday.Year, yesterday.Month, yesterday.Day, 600, 1200));
            Assert.Null(TimeCounter.CountToday(file));
            Assert.Null(上网时间.TimeCounter.CountToday(file));
            Assert.Equal("0时20分0秒", TimeCounter.CountLast(file));
            Assert.Equal("0时20分0秒", 上网时间.TimeCounter.CountLast(file));
        }

        [Fact]
        public void MonthAndYearFiguresLineUpWithTheirLabels()
        {
            // 2024 has January with 3600 s and February with 7200 s; 2025 has May 9 with two 1800
            // s items. So the months give 1, 2 and 1 hours, the years 3 and 1, and May 2025 only
            // its 9th day at 1 hour.
            string file = Write("<year value='2024'><month value='1'><day value='1'>" + Item(3600) + "</day></month><month value='2'><day value='3'>" + Item(7200) + "</day></month></year>",
                                Day(2025, 5, 9, 1800, 1800));
            Assert.Equal(new List<string> { "2024年1月", "2024年2月", "2025年5月" }, TimeCounter.GetMonthList(file));
            Assert.Equal(new List<double> { 1, 2, 1 }, TimeCounter.GetMonthHourList(file));
            Assert.Equal(new List<string> { "2024年", "2025年" }, TimeCounter.GetYearList(file));
            Assert.Equal(new List<double> { 3, 1 }, TimeCounter.GetYearHourList(file));
            Assert.Equal(new List<string> { "9日" }, TimeCounter.GetEveryDayDateInMonth(file, 2025, 5));
            Assert.Equal(new List<double> { 1 }, TimeCounter.GetEverydayInMonth(file, 2025, 5));
        }

        [Fact]
        public void AMissingDataFileGivesTheFailureValues()
        {
            Assert.Equal("读取信息失败", TimeCounter.CountLast("none.xml"));
            Assert.Null(TimeCounter.GetMonthList("none.xml"));
            Assert.Null(TimeCounter.GetYearHourList("none.xml"));
            Assert.Null(TimeCounter.GetTodayEveryFirstIn("none.xml"));
            Assert.Equal(0, TimeCounter.CountTodaySecond("none.xml"));
            Assert.Equal(0, TimeCounter.CounterTodayComputerTime("none.xml"));
            // ThrowsAny also accepts subclasses of IOException, such as FileNotFoundException.
            Assert.ThrowsAny<IOException>(() => TimeCounter.CountToday("none.xml"));
        }
    }
}
