/*
 * Reads a usage log stored as XML with nested year, month and day elements, where each day holds
 * item elements for sessions and startinfo elements. It turns that log into totals, per-session
 * lists and series for charts. Each public static method loads the file again from the given path
 * and queries it with XPath built from value attributes and DateTime.Now; the methods share no
 * state. An item counts as finished when it has an out child, its last child's text is read as
 * seconds, and a day's unfinished last item is left out of sums. Paired list methods walk the same
 * nodes in the same order, so their entries match by index.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Threading;
using JaldaRel;
using SmallLook;

namespace 上网时间
{
    /// <summary>
    /// Holds only static methods, and every call reads the file again, so each result reflects what
    /// is on disk at that moment.
    /// </summary>
    public class TimeCounter
    {
        /// <summary>
        /// 统计今天共上网多久
        /// </summary>
        public static string CountToday(string dataPath)
        {
            string result = null;
            int seconds = 0;
            // Year, month and day come from int.ToString, so they only match value attributes
            // stored without leading zeros: month 3 matches '3' but not '03'.
            string year = DateTime.Now.Year.ToString();
            string month = DateTime.Now.Month.ToString();
            string day = DateTime.Now.Day.ToString();
            string query;
            XmlDocument xml = new XmlDocument();
            // The document is loaded before the try block, so a missing or malformed data file
            // throws to the caller instead of returning null.
            xml.Load(dataPath);
            XmlNodeList nodelist;
            try
            {
                // If today's last item already has an out child, every item is finished and all
                // are summed. Otherwise the last item is still open and is skipped.
                if (XmlHelper.QueryNodeExist(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item[last()]/out"))
                {
                    //最后一个节点已经含有时间
                    query = "//year[last()]/month[last()]/day[last()]/item";
                    // This branch selects the last day in the file by position, not by today's
                    // date.
                    nodelist = XmlHelper.QueryNodePathList(xml, query);
                    if (nodelist.Count != 0)
                    {
                        // Each item's last child text is parsed as whole seconds. A non-integer
                        // value throws, and the catch turns that into null.
                        for (int i = 0; i < nodelist.Count; i++)
                            seconds += int.Parse(nodelist[i].LastChild.InnerText);
                        // Splits seconds into hours, minutes and seconds: 3725 gives Hour 1,
                        // Minute (3725-3600)/60 = 2 and Second 3725-3600-120 = 5, which reads
                        // 1时2分5秒.
                        int Hour = seconds / 3600;
                        int Minute = (seconds - 3600 * Hour) / 60;
                        int Second = seconds - Hour * 3600 - Minute * 60;
                        result = Hour.ToString() + "时" + Minute.ToString() + "分" + Second.ToString() + "秒";
                    }
                }
                else
                {
                    //最后一个节点还没有接收到时间,只统计到上一个节点
                    query = "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item";
                    nodelist = XmlHelper.QueryNodePathList(xml, query);
                    if (nodelist.Count != 0)
                    {
                        // The loop stops at Count - 1 so the open session is not counted. With a
                        // single open item nothing is summed, and the result is 0时0分0秒.
                        for (int i = 0; i < nodelist.Count - 1; i++)
                            seconds += int.Parse(nodelist[i].LastChild.InnerText);
                        int Hour = seconds / 3600;
                        int Minute = (seconds - 3600 * Hour) / 60;
                        int Second = seconds - Hour * 3600 - Minute * 60;
                        result = Hour.ToString() + "时" + Minute.ToString() + "分" + Second.ToString() + "秒";
                    }
                }
                // Stays null when the query matched no item.
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 每一次今天上网的时间段数组
        /// </summary>
        public static List<double> GetTodayList(string dataPath)
        {
            List<double> list = new List<double>();
            string year = DateTime.Now.Year.ToString();
            string month = DateTime.Now.Month.ToString();
            string day = DateTime.Now.Day.ToString();
            //选择路径,今天,今年
            /*
             ___________month  节点                1                2
                  |                                    
             -----|--------|-------|-------|-----------
                  |        0       0       0           0
                  |   day节点   item节点  item节点     item节点
           year节点
             */
            string query = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item";
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                // The path is built from today's date, so only today's sessions are listed, one
                // entry per item.
                XmlNodeList nodelist = XmlHelper.QueryNodePathList(xml, query);
                // No items for today gives null, not an empty list. When today's only item is
                // still open, the result is an empty list instead, so callers meet both cases.
                if (nodelist.Count == 0)
                    return null;
                if (XmlHelper.QueryNodeExist(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item[last()]/out"))
                {
                    //最后一个节点已经含有时间
                    for (int i = 0; i < nodelist.Count; i++)
                    {
                        // Seconds become minutes as a double, so 90 gives 1.5 and values keep
                        // their fraction.
                        double min = double.Parse(nodelist[i].LastChild.InnerText) / 60;
                        list.Add(min);
                    }
                }
                else
                {
                    for (int i = 0; i < nodelist.Count - 1; i++)
                    {
                        double min = double.Parse(nodelist[i].LastChild.InnerText) / 60;
                        list.Add(min);
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                // Any failure, including a parse error in one item, shows a message box on the
                // calling thread before null is returned.
                MessageBox.Show("读取上网时间信息失败,给您带来的不便请谅解。建议重新启动软件。");
                // A report is sent only when ServiceHelper.IsNetLinked returns true. It is queued
                // on the thread pool so the send does not hold up this call, and the lambda
                // captures ex for its message and TargetSite.
                if (ServiceHelper.IsNetLinked())
                {
                    ThreadPool.QueueUserWorkItem((e) => {
                        advice newAdvice = new advice();
                        newAdvice.SendEmail("上网计时小助手异常了", ex.Message + "<br /><br />异常的方法：" + ex.TargetSite);
                    });
                }
                return null;
            }
        }
        /// <summary>
        /// 每次打开上网的时间
        /// </summary>
        public static List<string> GetTodayEveryFirstIn(string dataPath)
        {
            List<string> list = new List<string>();
            string year = DateTime.Now.Year.ToString();
            string month = DateTime.Now.Month.ToString();
            string day = DateTime.Now.Day.ToString();
            string query = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item";
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                XmlNodeList nodelist = XmlHelper.QueryNodePathList(xml, query);
                // If the query yields an empty list, the loop does not run and an empty list is
                // returned rather than null.
                if (nodelist == null)
                    return null;
                // Every item is listed, including an open last one, because only its start time is
                // read and no out check is needed.
                for (int i = 0; i < nodelist.Count; i++)
                {
                    // The first child's text is parsed as a DateTime. The label has no zero
                    // padding, so 9:05:03 becomes 9:5:3.
                    DateTime time = DateTime.Parse(nodelist[i].FirstChild.InnerText);
                    string name = time.Hour + ":" + time.Minute + ":" + time.Second;
                    list.Add(name);
                }
                return list;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 今天上网的总时间
        /// </summary>
        public static int CountTodaySecond(string dataPath)
        {
            // Uses the same rule as CountToday but returns raw seconds and queries today's items
            // in both branches. Any failure, including a missing file, yields 0.
            try
            {
                int totalSeconds = 0;
                string year = DateTime.Now.Year.ToString();
                string month = DateTime.Now.Month.ToString();
                string day = DateTime.Now.Day.ToString();
                string query = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item";
                XmlDocument xml = new XmlDocument();
                xml.Load(dataPath);
                XmlNodeList nodelist;
                if (XmlHelper.QueryNodeExist(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item[last()]/out"))
                {

                    nodelist = XmlHelper.QueryNodePathList(xml, query);

                    for (int i = 0; i < nodelist.Count; i++)
                        totalSeconds += int.Parse(nodelist[i].LastChild.InnerText);
                }
                else
                {
                    nodelist = XmlHelper.QueryNodePathList(xml, query);
                    // When today has no items, Count - 1 is -1 and the loop does not run, so 0 is
                    // returned.
                    for (int i = 0; i < nodelist.Count - 1; i++)
                        totalSeconds += int.Parse(nodelist[i].LastChild.InnerText);
                }
                return totalSeconds;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// 上次上网的时间
        /// </summary>
        public static string CountLast(string dataPath)
        {
            string result = null;
            int seconds = 0;
            string query;
            XmlDocument xml = new XmlDocument();
            XmlNodeList nodelist;
            try
            {
                xml.Load(dataPath);
                // Reports only the most recent session: the last item of the last day when it is
                // finished, otherwise the item before it.
                if (XmlHelper.QueryNodeExist(xml, "//year[last()]/month[last()]/day[last()]/item[last()]/out"))
                {
                    query = "//year[last()]/month[last()]/day[last()]/item[last()]";
                    nodelist = XmlHelper.QueryNodePathList(xml, query);
                    if (nodelist.Count != 0)
                    {
                        // The last of the matched nodes is read, and its last child is taken as
                        // the session length in seconds.
                        seconds += int.Parse(nodelist[nodelist.Count - 1].LastChild.InnerText);
                        int Hour = seconds / 3600;
                        int Minute = (seconds - 3600 * Hour) / 60;
                        int Second = seconds - Hour * 3600 - Minute * 60;
                        result = Hour.ToString() + "时" + Minute.ToString() + "分" + Second.ToString() + "秒";
                    }
                }
                else
                {
                    // last()-1 picks the item before the open one. If the open item is the day's
                    // only item, position 0 matches nothing and result stays null.
                    query = "//year[last()]/month[last()]/day[last()]/item[last()-1]";
                    nodelist = XmlHelper.QueryNodePathList(xml, query);
                    if (nodelist.Count != 0)
                    {
                        seconds += int.Parse(nodelist[nodelist.Count - 1].LastChild.InnerText);
                        int Hour = seconds / 3600;
                        int Minute = (seconds - 3600 * Hour) / 60;
                        int Second = seconds - Hour * 3600 - Minute * 60;
                        result = Hour.ToString() + "时" + Minute.ToString() + "分" + Second.ToString() + "秒";
                    }
                }
                return result;
            }
            catch (Exception)
            {
                // Unlike the other methods, failure returns a message string rather than null or
                // 0.
                return "读取信息失败";
            }
        }
        /// <summary>
        /// 每段月上网时间(小时)数组
        /// </summary>
        public static List<double> GetMonthHourList(string dataPath)
        {
            List<double> list = new List<double>();
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                // Year nodes come from XmlHelper.QueryNodeList with the name year. One entry is
                // added per month element, in document order.
                XmlNodeList yearlist = XmlHelper.QueryNodeList(xml, "year");
                if (yearlist == null)
                    return null;
                for (int i = 0; i < yearlist.Count; i++)
                {
                    // Attributes[0] is read as the year value, so value must be the first
                    // attribute of each year element. The same holds for month and day below.
                    string year = yearlist[i].Attributes[0].Value;
                    XmlNodeList monthlist = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month");
                    for (int j = 0; j < monthlist.Count; j++)
                    {
                        // total is reset for each month and adds up hours across all of that
                        // month's days.
                        double total = 0.0;
                        string month = monthlist[j].Attributes[0].Value;//这个月的月份
                        //得到这个月的天数
                        XmlNodeList daylist = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day");
                        for (int m = 0; m < daylist.Count; m++)
                        {
                            string dayNum = daylist[m].Attributes[0].Value;
                            //得到这一天的所有节点
                            XmlNodeList itemlist = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + dayNum + "']/item");
                            // For today, the last item is left out while it has no out, as it is
                            // still open. On other days every item is summed.
                            if ((year == DateTime.Now.Year.ToString()) && (month == DateTime.Now.Month.ToString()) && (dayNum == DateTime.Now.Day.ToString()) && !XmlHelper.QueryNodeExist(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + dayNum + "']/item[last()]/out"))
                            {
                                for (int n = 0; n < itemlist.Count - 1; n++)
                                {
                                    // Seconds become hours, so 5400 gives 1.5.
                                    total += double.Parse(itemlist[n].LastChild.InnerText) / 3600;
                                }
                            }
                            else
                            {//正常的天数
                                for (int n = 0; n < itemlist.Count; n++)
                                {
                                    total += double.Parse(itemlist[n].LastChild.InnerText) / 3600;
                                }
                            }
                        }
                        // Follows the same year and month traversal as GetMonthList, so index i of
                        // both lists refers to the same month.
                        list.Add(total);
                    }
                }
                return list;
            }
            catch (Exception)
            {
                return null;
            }

        }
        /// <summary>
        /// 得到月的集合
        /// </summary>
        public static List<string> GetMonthList(string dataPath)
        {
            List<string> list = new List<string>();
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                // Walks the years and months in the same order as GetMonthHourList to produce the
                // matching labels.
                XmlNodeList yearlist = XmlHelper.QueryNodeList(xml, "year");
                if (yearlist == null)
                {
                    return null;
                }
                for (int i = 0; i < yearlist.Count; i++)
                {
                    string year = yearlist[i].Attributes[0].Value;
                    XmlNodeList monthlist = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month");
                    for (int j = 0; j < monthlist.Count; j++)
                    {
                        string month = monthlist[j].Attributes[0].Value;//这个月的月份

                        // The label joins the year value, 年, the month value and 月, using the
                        // attribute text exactly as stored.
                        string everyMonth = year + "年" + month + "月";
                        list.Add(everyMonth);
                    }
                }
                return list;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 历年
        /// </summary>
        public static List<double> GetYearHourList(string dataPath)
        {
            List<double> list = new List<double>();
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                XmlNodeList yearlist = XmlHelper.QueryNodeList(xml, "year");
                // No years gives null here, while GetYearList returns an empty list in that case.
                if (yearlist == null || yearlist.Count == 0)
                {
                    return null;
                }
                for (int i = 0; i < yearlist.Count; i++)
                {
                    // total is reset for each year and adds up hours over every month and day in
                    // it.
                    double total = 0.0;
                    string year = yearlist[i].Attributes[0].Value;
                    XmlNodeList monthlist = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month");
                    for (int j = 0; j < monthlist.Count; j++)
                    {
                        string month = monthlist[j].Attributes[0].Value;//这个月的月份
                        //得到这个月的天数
                        XmlNodeList daylist = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day");
                        for (int m = 0; m < daylist.Count; m++)
                        {
                            string dayNum = daylist[m].Attributes[0].Value;
                            //得到这一天的所有节点
                            XmlNodeList itemlist = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + dayNum + "']/item");
                            // Unlike GetMonthHourList, the open-last-item rule applies to every
                            // day, not only today. A past day whose last item never got an out
                            // child loses that item from the total.
                            if (XmlHelper.QueryNodeExist(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + dayNum + "']/item[last()]/out"))
                            {
                                for (int n = 0; n < itemlist.Count; n++)
                                {
                                    total += double.Parse(itemlist[n].LastChild.InnerText) / 3600;
                                }
                            }
                            else
                            {
                                for (int n = 0; n < itemlist.Count - 1; n++)
                                {
                                    total += double.Parse(itemlist[n].LastChild.InnerText) / 3600;
                                }
                            }
                        }
                    }
                    // One total in hours per year element, matching GetYearList by index.
                    list.Add(total);
                }
                return list;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 年集合
        /// </summary>
        public static List<string> GetYearList(string dataPath)
        {
            List<string> list = new List<string>();
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                XmlNodeList yearlist = XmlHelper.QueryNodeList(xml, "year");
                if (yearlist == null)
                {
                    return null;
                }
                for (int i = 0; i < yearlist.Count; i++)
                {
                    // Attributes[0] is taken as the year value, the same attribute the hour
                    // methods read, so labels line up with GetYearHourList.
                    string year = yearlist[i].Attributes[0].Value;
                    string everyYear = year + "年";
                    list.Add(everyYear);
                }
                return list;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 截至时刻的电脑时长
        /// 总共的电脑时长,不是上网时间
        /// </summary>
        public static int CounterTodayComputerTime(string dataPath)
        {
            int totalSeconds = 0;
            string year = DateTime.Now.Year.ToString();
            string month = DateTime.Now.Month.ToString();
            string day = DateTime.Now.Day.ToString();
            // Reads startinfo elements rather than item, so it measures today's total computer
            // running time, not time online.
            string query = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/startinfo";
            XmlDocument xml = new XmlDocument();
            XmlNodeList nodelist;
            try
            {
                xml.Load(dataPath);
                nodelist = XmlHelper.QueryNodePathList(xml, query);
                // No startinfo element today gives 0.
                if (nodelist.Count == 0)
                    return 0;
                // Every startinfo except the last is treated as finished and adds its last child's
                // seconds. The last one is treated as still running.
                for (int i = 0; i < nodelist.Count - 1; i++)
                    totalSeconds += int.Parse(nodelist[i].LastChild.InnerText);
                // The running session lasts from the time in its first child until now. Earlier
                // sessions of 600 and 300 seconds plus one started 120 seconds ago give 1020.
                TimeSpan ts = DateTime.Now - DateTime.Parse(nodelist[nodelist.Count - 1].FirstChild.InnerText);
                // The cast to int drops fractional seconds.
                totalSeconds += (int)ts.TotalSeconds;
                return totalSeconds;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// 每个月的每一天上网时器时长数组
        /// </summary>
        public static List<double> GetEverydayInMonth(string dataPath, int year, int month)
        {
            List<double> everyDayInMonthTime = new List<double>();
            XmlDocument xml = new XmlDocument();
            // Load sits outside the try, so a missing or malformed file throws to the caller. Only
            // query and parse errors return null.
            xml.Load(dataPath);
            try
            {
                //得到这个月的天数
                XmlNodeList daylist = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year.ToString() + "']/month[@value='" + month.ToString() + "']/day");
                for (int m = 0; m < daylist.Count; m++)
                {
                    // Each day gets its own total in hours, so the list has one value per day
                    // element, not per calendar day.
                    double total = 0.0;
                    string dayNum = daylist[m].Attributes[0].Value;
                    //得到这一天的所有节点
                    XmlNodeList itemlist = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + dayNum + "']/item");
                    // On any day whose last item lacks out, that item is skipped.
                    if (XmlHelper.QueryNodeExist(xml, "//year[@value='" + year + "']/month[@value='" + month + "']/day[@value='" + dayNum + "']/item[last()]/out"))
                    {
                        for (int i = 0; i < itemlist.Count; i++)
                        {
                            total += double.Parse(itemlist[i].LastChild.InnerText) / 3600;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < itemlist.Count - 1; i++)
                        {
                            total += double.Parse(itemlist[i].LastChild.InnerText) / 3600;
                        }
                    }
                    // Added in the same day order as GetEveryDayDateInMonth, so hours and date
                    // labels pair up by index.
                    everyDayInMonthTime.Add(total);
                }
                return everyDayInMonthTime;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 每个月的每一天 的日期数组
        /// </summary>
        public static List<string> GetEveryDayDateInMonth(string dataPath, int year, int month)
        {
            List<string> dateInMonth = new List<string>();
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(dataPath);
                //得到这个月的天数
                XmlNodeList daylist = XmlHelper.QueryNodePathList(xml, "//year[@value='" + year.ToString() + "']/month[@value='" + month.ToString() + "']/day");
                for (int i = 0; i < daylist.Count; i++)
                {
                    // Only days that are present in the data file are listed, so days without usage
                    // are missing rather than shown as zero.
                    string dayNum = daylist[i].Attributes[0].Value;
                    // A day value of 7 becomes 7日.
                    dateInMonth.Add(dayNum + "日");
                }
                return dateInMonth;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
