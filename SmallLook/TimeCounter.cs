/*
 * Reads a usage log kept as XML, with year, month and day nodes keyed by a value attribute and
 * item children, and turns it into totals, per-session lists and chart series. Each public method
 * loads the file again from the given path, so the methods share no state and can be called in any
 * order. An item's first child is read as a start time and its last child as a duration in whole
 * seconds, and an item counts as finished once it has an out child. Most totals leave out a day's
 * last item while that item has no out child. Label and value methods that walk the same nodes
 * give lists that line up index by index, such as GetMonthList with GetMonthHourList. Most methods
 * catch errors and return null, 0 or a message string instead.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using JaldaRel;

namespace SmallLook
{
    //时间统计器类
    public class TimeCounter
    {

        //返回当天结束时的时间 默认项
        public static String CountToday(String dataPath)
        {
            // Stays null if today holds no items, so callers must handle a null result.
            String time = null;
            // Running total in seconds; it is only turned into text when some items were found.
            int second = 0;
            //计算今天处于哪年哪月哪天
            String year = DateTime.Now.Year.ToString();
            String month = DateTime.Now.Month.ToString();
            String day = DateTime.Now.Day.ToString();

            String path = null;
            XmlDocument xml = new XmlDocument();
            // Load sits outside the try, so a missing or malformed data file throws to the caller
            // instead of returning null.
            xml.Load(dataPath);
            try
            {
                //如果最后一次记录在今天
                if (XmlHelper.QueryNodeExist(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item[last()]/out"))
                {
                    // Today's last item has ended, so every item of the last day node in the file
                    // is totalled; this path picks that day by its position, not by today's date
                    // values.
                    path = "//year[last()]/month[last()]/day[last()]/item";
                    XmlNodeList list = XmlHelper.QueryNodePathList(xml, path);
                    if (list.Count != 0)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            // Each item's last child is read as whole seconds; a value that is not
                            // an integer throws, and the catch below turns that into null.
                            second += int.Parse(list[i].LastChild.InnerText);
                        }
                        // Splits the seconds into hours, minutes and seconds; for 3725 seconds
                        // this gives 1, (3725 - 3600) / 60 = 2 and 5, formatted as 1时2分5秒.
                        int hour = second / 3600;
                        int minute = (second - 3600 * hour) / 60;
                        int sec = second - hour * 3600 - minute * 60;
                        time = hour.ToString() + "时" + minute.ToString() + "分" + sec.ToString() + "秒";
                    }
                }


                else // 如果最后一次结束在第二天
                {
                    // Today's last item is still open, so today's items are found by their date
                    // values and the loop stops one short of the last item.
                    path = "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item";
                    XmlNodeList list = XmlHelper.QueryNodePathList(xml, path);
                    if (list.Count != 0)
                    {
                        // With a single open item the count is 1 and the loop runs zero times, so
                        // second stays 0 and the result is 0时0分0秒 rather than null.
                        for (int i = 0; i < list.Count - 1; i++)
                        {
                            second += int.Parse(list[i].LastChild.InnerText);
                        }
                        int hour = second / 3600;
                        int minute = (second - 3600 * hour) / 60;
                        int sec = second - hour * 3600 - minute * 60;
                        time = hour.ToString() + "时" + minute.ToString() + "分" + sec.ToString() + "秒";
                    }

                }

                // Still null when the chosen path found no items.
                return time;

            }
            catch (System.Exception)
            {

                return null;
            }


        }

        //返回当天每次使用的分钟数列表
        public static List<double> GetTodayList(String dataPath)
        {
            List<double> list = new List<double>();
            //计算今天处于哪年哪月哪天
            String year = DateTime.Now.Year.ToString();
            String month = DateTime.Now.Month.ToString();
            String day = DateTime.Now.Day.ToString();

            // Selects every item under today's day node, with the date taken from the local clock.
            String path = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item";
            XmlDocument xml = new XmlDocument();

            try
            {
                xml.Load(dataPath);
                XmlNodeList nodeList = XmlHelper.QueryNodePathList(xml, path);
                // A day with no items gives null, not an empty list, so callers must check for
                // null.
                if (nodeList.Count == 0)//当天没有记录
                    return null;
                if (XmlHelper.QueryNodeExist(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item[last()]/out"))
                {
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        // Seconds become fractional minutes; for example, 90 seconds gives 1.5.
                        double min = double.Parse(nodeList[i].LastChild.InnerText) / 60.0;
                        list.Add(min);
                    }
                }

                else
                {
                    // The open last item has no final duration yet, so it is left out of the list.
                    for (int i = 0; i < nodeList.Count - 1; i++)
                    {
                        double min = double.Parse(nodeList[i].LastChild.InnerText) / 60.0;
                        list.Add(min);
                    }
                }
                return list;
            }
            catch (System.Exception)
            {
                // A load or parse failure is shown to the user in a dialog before null is
                // returned; no other method in this class shows a message.
                MessageBox.Show("读取上网时间信息失败,给您带来的不便请谅解。建议重新启动软件。");
                return null;
            }


        }

        //获取当天每次开始的时间列表
        public static List<String> GetTodayEveryFirstIn(String dataPath)
        {
            List<String> list = new List<String>();
            String year = DateTime.Now.Year.ToString();
            String month = DateTime.Now.Month.ToString();
            String day = DateTime.Now.Day.ToString();

            String path = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item";
            XmlDocument xml = new XmlDocument();

            try
            {
                xml.Load(dataPath);
                XmlNodeList nodeList = XmlHelper.QueryNodePathList(xml, path);
                // Guards against a null node list; an empty list falls through and returns an
                // empty result.
                if (nodeList == null)
                    return null;
                for (int i = 0; i < nodeList.Count; i++)
                {
                    // The first child is parsed as the session start. Unlike the duration methods,
                    // this one also lists the open last item.
                    DateTime temp = DateTime.Parse(nodeList[i].FirstChild.InnerText);
                    // The parts are joined without zero padding, so a start at 09:05:03 becomes
                    // 9:5:3.
                    String name = temp.Hour + ":" + temp.Minute + ":" + temp.Second;
                    list.Add(name);

                }
                return list;

            }
            catch (System.Exception)
            {
                return null;
            }
        }

        //计算当天使用多少秒
        public static int CountTodaySecond(String dataPath)
        {
            try
            {
                int second = 0;
                //计算今天处于哪年哪月哪天
                String year = DateTime.Now.Year.ToString();
                String month = DateTime.Now.Month.ToString();
                String day = DateTime.Now.Day.ToString();

                String path = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item";
                XmlDocument xml = new XmlDocument();
                xml.Load(dataPath);

                // Uses the same finished-or-open rule as CountToday, but always finds the items by
                // today's date values and returns raw seconds instead of text.
                if (XmlHelper.QueryNodeExist(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item[last()]/out"))
                {
                    XmlNodeList list = XmlHelper.QueryNodePathList(xml, path);
                    for (int i = 0; i < list.Count; i++)
                    {
                        second += int.Parse(list[i].LastChild.InnerText);
                    }
                }
                else
                {
                    XmlNodeList list = XmlHelper.QueryNodePathList(xml, path);
                    // With no items today the bound is -1, the loop does not run and the result is
                    // 0.
                    for (int i = 0; i < list.Count - 1; i++)
                    {
                        second += int.Parse(list[i].LastChild.InnerText);
                    }
                }

                return second;
            }
            catch (System.Exception)
            {

                // Any failure, including a missing file, counts as zero seconds used.
                return 0;
            }

        }

        //返回最后一次完整的记录
        public static String CountLast(String dataPath)
        {

            String time = null;
            int second = 0;

            String path;
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                //如果最后一次记录已结束
                if (XmlHelper.QueryNodeExist(xml, "//year[last()]/month[last()]/day[last()]/item[last()]/out"))
                {
                    // The last item of the last day in the file, used when that item has ended.
                    path = "//year[last()]/month[last()]/day[last()]/item[last()]";
                    XmlNodeList list = XmlHelper.QueryNodePathList(xml, path);
                    if (list.Count != 0)
                    {
                        // Reads the duration from the last node the query returned.
                        second += int.Parse(list[list.Count - 1].LastChild.InnerText);
                        int hour = second / 3600;
                        int minute = (second - 3600 * hour) / 60;
                        int sec = second - hour * 3600 - minute * 60;
                        time = hour.ToString() + "时" + minute.ToString() + "分" + sec.ToString() + "秒";
                    }

                }

                else //如果最后一次记录在第二天
                {
                    // The last item is still open, so last()-1 picks the item before it. When the
                    // open item is the day's only item, position 0 matches no node, and time stays
                    // null.
                    path = "//year[last()]/month[last()]/day[last()]/item[last()-1]";
                    XmlNodeList list = XmlHelper.QueryNodePathList(xml, path);
                    if (list.Count != 0)
                    {
                        second += int.Parse(list[list.Count - 1].LastChild.InnerText);
                        int hour = second / 3600;
                        int minute = (second - 3600 * hour) / 60;
                        int sec = second - hour * 3600 - minute * 60;
                        time = hour.ToString() + "时" + minute.ToString() + "分" + sec.ToString() + "秒";
                    }

                }
                return time;
            }
            catch (System.Exception)
            {

                // On failure this returns a readable message instead of null, so callers can
                // display the result directly.
                return "读取信息失败";
            }



        }

        //获取 每月对应已用时间 List<double>格式
        public static List<double> GetMonthHourList(String dataPath)
        {
            List<double> list = new List<double>();
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                // Year nodes are the outer level of every monthly and yearly series below.
                XmlNodeList nodeList = XmlHelper.QueryNodeList(xml, "year");
                if (nodeList == null)
                    return null;
                for (int i = 0; i < nodeList.Count; i++)
                {
                    // The first attribute of each node supplies the year that the @value filters
                    // below match on.
                    String year = nodeList[i].Attributes[0].Value;
                    XmlNodeList nodes = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month");
                    for (int j = 0; j < nodes.Count; j++)
                    {
                        // hour starts again at zero for each month, so each entry holds one
                        // month's total across all its days.
                        double hour = 0;
                        String month = nodes[j].Attributes[0].Value;
                        XmlNodeList days = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day");
                        for (int k = 0; k < days.Count; k++)
                        {
                            String day = days[k].Attributes[0].Value;
                            XmlNodeList items = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item");
                            // For today's date the last item is skipped while it has no out, as
                            // the current session is still open.
                            if (year == DateTime.Now.Year.ToString() && month == DateTime.Now.Month.ToString() && day == DateTime.Now.Day.ToString() && !XmlHelper.QueryNodeExist(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item[last()]/out"))
                            {
                                for (int n = 0; n < items.Count - 1; n++)
                                {
                                    hour += double.Parse(items[n].LastChild.InnerText) / 3600.0;
                                }
                            }
                            else
                            {
                                // Earlier days, and today once its last item has ended, count
                                // every item, even an earlier day's last item that has no out
                                // child.
                                for (int n = 0; n < items.Count; n++)
                                {
                                    hour += double.Parse(items[n].LastChild.InnerText) / 3600.0;
                                }
                            }

                        }
                        // Adds one entry per month, in year-then-month document order, the same
                        // order GetMonthList uses for its labels.
                        list.Add(hour);
                    }
                }
                return list;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        //获取 每月文字表示列表 List<String>格式
        public static List<String> GetMonthList(String dataPath)
        {
            List<String> list = new List<String>();
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                XmlNodeList nodeList = XmlHelper.QueryNodeList(xml, "year");
                if (nodeList == null)
                    return null;
                for (int i = 0; i < nodeList.Count; i++)
                {
                    String year = nodeList[i].Attributes[0].Value;
                    XmlNodeList nodes = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month");
                    for (int j = 0; j < nodes.Count; j++)
                    {
                        String month = nodes[j].Attributes[0].Value;
                        // The label is the year and month values joined with 年 and 月.
                        String name = year + "年" + month + "月";
                        list.Add(name);
                    }
                }
                return list;

            }
            catch (System.Exception)
            {
                return null;
            }
        }

        //获取每年使用小时数
        public static List<double> GetYearHourList(String dataPath)
        {
            List<double> list = new List<double>();
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                XmlNodeList nodeList = XmlHelper.QueryNodeList(xml, "year");
                // Unlike the month methods, this one also returns null when the file holds no year
                // nodes at all.
                if (nodeList == null || nodeList.Count == 0)
                    return null;
                for (int i = 0; i < nodeList.Count; i++)
                {
                    // hour starts again at zero for each year, so each entry holds one year's
                    // total.
                    double hour = 0;
                    String year = nodeList[i].Attributes[0].Value;
                    XmlNodeList nodes = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month");
                    for (int j = 0; j < nodes.Count; j++)
                    {
                        String month = nodes[j].Attributes[0].Value;
                        XmlNodeList days = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day");
                        for (int k = 0; k < days.Count; k++)
                        {
                            String day = days[k].Attributes[0].Value;
                            XmlNodeList items = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item");
                            // Here the out check applies to every day, not only today, so any day
                            // whose last item lacks an out child leaves that item out of the year
                            // total.
                            if (XmlHelper.QueryNodeExist(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item[last()]/out"))
                            {
                                for (int n = 0; n < items.Count; n++)
                                {
                                    hour += double.Parse(items[n].LastChild.InnerText) / 3600.0;
                                }
                            }
                            else
                            {
                                for (int n = 0; n < items.Count - 1; n++)
                                {
                                    hour += double.Parse(items[n].LastChild.InnerText) / 3600.0;
                                }
                            }
                        }
                    }
                    // One entry per year node in document order, matching the labels from
                    // GetYearList.
                    list.Add(hour);
                }
                return list;
            }
            catch (System.Exception)
            {

                return null;
            }
        }

        //返回年份表示列表
        public static List<String> GetYearList(String dataPath)
        {
            List<String> list = new List<String>();
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                XmlNodeList nodeList = XmlHelper.QueryNodeList(xml, "year");
                if (nodeList == null)
                    return null;
                for (int i = 0; i < nodeList.Count; i++)
                {
                    String year = nodeList[i].Attributes[0].Value;
                    String name = year + "年";
                    list.Add(name);
                }
                return list;

            }
            catch (System.Exception)
            {
                return null;
            }
        }

        //计算今日开机到目前为止的时间
        public static int CounterTodayComputerTime(String dataPath)
        {
            int second = 0;
            //计算今天处于哪年哪月哪天
            String year = DateTime.Now.Year.ToString();
            String month = DateTime.Now.Month.ToString();
            String day = DateTime.Now.Day.ToString();

            // Today's startinfo nodes record machine sessions, separate from the item nodes that
            // the other methods total.
            String path = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/startinfo";
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                XmlNodeList list = XmlHelper.QueryNodePathList(xml, path);
                // A day with no startinfo entries counts as zero seconds.
                if (list.Count == 0)
                    return 0;
                // Every startinfo entry except the last is treated as closed, and its last child
                // gives its seconds.
                for (int i = 0; i < list.Count - 1; i++)
                {
                    second += int.Parse(list[i].LastChild.InnerText);
                }
                // The last entry's first child is read as its start time, and the time elapsed
                // since then is added, so the result grows while the session lasts. For example,
                // closed entries of 600 and 1200 seconds plus a start 30 minutes ago give 1800 +
                // 1800 = 3600.
                TimeSpan ts = DateTime.Now - DateTime.Parse(list[list.Count - 1].FirstChild.InnerText);
                second += (int)ts.TotalSeconds;

                return second;
            }
            catch (System.Exception)
            {
                // Any load or parse failure counts as zero seconds.
                return 0;
            }



        }


        //获取指定年月每天使用小时月List
        public static List<double> GetEverydayInMonth(String dataPath, int year, int month)
        {
            List<double> list = new List<double>();
            XmlDocument xml = new XmlDocument();
            // Load is outside the try, so a missing or malformed file throws to the caller rather
            // than returning null.
            xml.Load(dataPath);
            try
            {
                // The integer year and month become the strings matched against the value
                // attributes; a month with no day nodes gives an empty list.
                XmlNodeList nodeList = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year.ToString() + "']/month[@value='" + month.ToString() + "']/day");
                for (int i = 0; i < nodeList.Count; i++)
                {
                    double hour = 0;
                    String day = nodeList[i].Attributes[0].Value;
                    XmlNodeList nodes = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item");
                    // Each day follows the same finished-or-open rule: its last item is left out
                    // when it has no out child.
                    if (XmlHelper.QueryNodeExist(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item[last()]/out"))
                    {
                        for (int j = 0; j < nodes.Count; j++)
                        {
                            hour += double.Parse(nodes[j].LastChild.InnerText) / 3600.0;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < nodes.Count - 1; j++)
                        {
                            hour += double.Parse(nodes[j].LastChild.InnerText) / 3600.0;
                        }
                    }
                    // Adds one entry per day node in document order, matching the labels from
                    // GetEveryDayDateInMonth.
                    list.Add(hour);
                }
                return list;
            }
            catch (System.Exception)
            {
                return null;
            }

        }

        //获取当月每天日期信息 List<String>
        public static List<String> GetEveryDayDateInMonth(String dataPath, int year, int month)
        {
            List<String> list = new List<String>();
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                XmlNodeList nodeList = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year.ToString() + "']/month[@value='" + month.ToString() + "']/day");
                for (int i = 0; i < nodeList.Count; i++)
                {
                    String day = nodeList[i].Attributes[0].Value;
                    // Each label is the day's value attribute followed by 日.
                    list.Add(day + "日");
                }
                return list;
            }
            catch (System.Exception)
            {

                return null;
            }
        }
    }
}
