/*
 * Tests connectivity and writes connection and session records into a tree of year, month and day
 * elements, each matched by a value attribute taken from the current clock. The write methods
 * first create any missing year, month or day element. They then append to, or edit, the children
 * of the day's last item or startinfo, and save the whole document to dataPath after each change.
 * ChangeNetXml expects an item that already holds in, out and sum in that order, as WriteInOutXml
 * leaves it. The date path always comes from DateTime.Now, not from the times passed in.
 */
using System;
using System.Xml;
using System.IO;
using System.Net.Sockets;

namespace JaldaRel
{
    public class ServiceUtil
    {
        /// <summary>
        /// Treats the network as linked when a TCP connect to a fixed public web host on port 80
        /// succeeds; any failure, including name resolution, returns false. The using block closes
        /// the socket straight away.
        /// </summary>
        public static bool IsNetLinked()
        {
            try
            {
                using (Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    client.Connect("www.baidu.com", 80);
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Appends a new item under today's day element and gives it an in child holding inTime as
        /// text.
        /// </summary>
        public static void WriteInXml(XmlDocument xml, DateTime inTime, string dataPath,StreamWriter sw)
        {
            // Date parts are unpadded, so month 3 is written and matched as '3', not '03'.
            string year = System.DateTime.Now.Year.ToString();
            string month = System.DateTime.Now.Month.ToString();
            string day = System.DateTime.Now.Day.ToString();

            string xmlNodePath = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item";

            try
            {
                //根数据是已创建好的 不需要检查

                //年是否存在 不存在就创建 
                if (!XmlHelper.QueryNodeExist(xml, "//year[@ value='" + year + "']"))
                {
                    // Each level is created only when it is missing, so repeated calls share one
                    // year, one month and one day element.
                    XmlHelper.AddElement(xml, "//JaldaRel", "year", "value", year, null);
                }
                //月是否存在 不存在就创建
                if (!XmlHelper.QueryNodeExist(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']"))
                {
                    XmlHelper.AddElement(xml, "//year[@ value='" + year + "']", "month", "value", month, null);
                }
                //天是否存在 不存在就创建
                if (!XmlHelper.QueryNodeExist(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']"))
                {
                    XmlHelper.AddElement(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']", "day", "value", day, null);
                }

                //无论什么情况为 天 结点 创建子结点 item
                XmlHelper.AddElement(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']", "item",null);

                // [last()] picks the item added just above, because AddElement appends at the end
                // of the parent's children.
                XmlHelper.AddElement(xml, xmlNodePath + "[last()]", "in", inTime.ToString());

                // The whole document replaces the file on every successful write.
                xml.Save(dataPath);
                sw.WriteLine(System.DateTime.Now.ToString() + "\t写入联网数据成功!");
            }
            catch (Exception ex)
            {
                // Failures are logged with the exception message and do not propagate to the
                // polling loop.
                sw.WriteLine(System.DateTime.Now.ToString() + "\t写入联网数据异常!\t" + ex.Message);
            }
        }

        /// <summary>
        /// Appends out and sum to today's last item, after the in child, which gives the order
        /// ChangeNetXml indexes by.
        /// </summary>
        public static void WriteOutXml(XmlDocument xml, DateTime inTime,DateTime outTime, string dataPath,StreamWriter sw)
        {

            string year = System.DateTime.Now.Year.ToString();
            string month = System.DateTime.Now.Month.ToString();
            string day = System.DateTime.Now.Day.ToString();

            string xmlNodePath = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item";

            try
            {
                //根数据是已创建好的 不需要检查

                //年是否存在 不存在就创建 
                if (!XmlHelper.QueryNodeExist(xml, "//year[@ value='" + year + "']"))
                {
                    XmlHelper.AddElement(xml, "//JaldaRel", "year", "value", year, null);
                }
                //月是否存在 不存在就创建
                if (!XmlHelper.QueryNodeExist(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']"))
                {
                    XmlHelper.AddElement(xml, "//year[@ value='" + year + "']", "month", "value", month, null);
                }
                //天是否存在 不存在就创建
                if (!XmlHelper.QueryNodeExist(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']"))
                {
                    XmlHelper.AddElement(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']", "day", "value", day, null);
                }

                XmlHelper.AddElement(xml, xmlNodePath + "[last()]", "out", outTime.ToString());
                TimeSpan ts = outTime - inTime;
                // Sum is truncated whole seconds; for example, 65.8 s is written as 65.
                XmlHelper.AddElement(xml, xmlNodePath + "[last()]", "sum", ((int)ts.TotalSeconds).ToString());

                xml.Save(dataPath);
                sw.WriteLine(System.DateTime.Now.ToString() + "\t写入断网数据成功!");
            }
            catch (Exception ex)
            {
                sw.WriteLine(System.DateTime.Now.ToString() + "\t写入断网数据异常!\t" + ex.Message);
            }
        }

        /// <summary>
        /// Overwrites the out and sum of today's last item in place rather than appending new
        /// children. ChildNodes[1] is out and LastChild is sum, so the child order must stay in,
        /// out, sum.
        /// </summary>
        public static void ChangeNetXml(XmlDocument xml, DateTime outTime, int sum, string dataPath,StreamWriter sw)
        {
            string year = System.DateTime.Now.Year.ToString();
            string month = System.DateTime.Now.Month.ToString();
            string day = System.DateTime.Now.Day.ToString();

            string xmlNodePath = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/item[last()]";

            try
            {
                // If today has no item, the list is empty, [0] gives null, and the resulting
                // exception is caught, so nothing is saved or logged.
                XmlNode node = XmlHelper.QueryNodePathList(xml,xmlNodePath)[0];
                node.ChildNodes[1].InnerText = outTime.ToString();
                //duration now out
                node.LastChild.InnerText = sum.ToString();

                xml.Save(dataPath);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens a connection record in one step: in is inTime and out is the current time, so a
        /// fresh item reads a sum of about 0. This gives ChangeNetXml the three children it edits.
        /// </summary>
        public static void WriteInOutXml(XmlDocument xml, DateTime inTime, string dataPath, StreamWriter sw)
        {
            WriteInXml(xml, inTime, dataPath,sw);
            WriteOutXml(xml, inTime, DateTime.Now, dataPath,sw);
        }

        /// <summary>
        /// Appends a new startinfo with a start child under today's day element. Each service start
        /// adds another startinfo, and WriteEndXml completes the last one.
        /// </summary>
        public static void WriteStartXml(XmlDocument xml, DateTime start, string dataPath,StreamWriter sw)
        {
            string year = System.DateTime.Now.Year.ToString();
            string month = System.DateTime.Now.Month.ToString();
            string day = System.DateTime.Now.Day.ToString();

            string xmlNodePath = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/startinfo";

            try
            {
                //根数据是已创建好的 不需要检查

                //年是否存在 不存在就创建 
                if (!XmlHelper.QueryNodeExist(xml, "//year[@ value='" + year + "']"))
                {
                    XmlHelper.AddElement(xml, "//JaldaRel", "year", "value", year, null);
                }
                //月是否存在 不存在就创建
                if (!XmlHelper.QueryNodeExist(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']"))
                {
                    XmlHelper.AddElement(xml, "//year[@ value='" + year + "']", "month", "value", month, null);
                }
                //天是否存在 不存在就创建
                if (!XmlHelper.QueryNodeExist(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']"))
                {
                    XmlHelper.AddElement(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']", "day", "value", day, null);
                }

                //无论什么情况为 年月日 结点 创建子结点 startinfo
                XmlHelper.AddElement(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']", "startinfo",null);


                XmlHelper.AddElement(xml, xmlNodePath + "[last()]", "start", start.ToString());


                xml.Save(dataPath);
                sw.WriteLine("写入开机时间成功：" + start.ToString());
            }
            catch (Exception ex)
            {
                sw.WriteLine("写入开机时间异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Appends end and sum to today's last startinfo, with sum being whole seconds from start
        /// to end. It takes no log writer, and exceptions are swallowed.
        /// </summary>
        public static void WriteEndXml(XmlDocument xml, DateTime start, DateTime end,string dataPath)
        {

            string year = System.DateTime.Now.Year.ToString();
            string month = System.DateTime.Now.Month.ToString();
            string day = System.DateTime.Now.Day.ToString();

            string xmlNodePath = "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']/startinfo";

            try
            {
                //根数据是已创建好的 不需要检查

                //年是否存在 不存在就创建 
                if (!XmlHelper.QueryNodeExist(xml, "//year[@ value='" + year + "']"))
                {
                    XmlHelper.AddElement(xml, "//JaldaRel", "year", "value", year, null);
                }
                //月是否存在 不存在就创建
                if (!XmlHelper.QueryNodeExist(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']"))
                {
                    XmlHelper.AddElement(xml, "//year[@ value='" + year + "']", "month", "value", month, null);
                }
                //天是否存在 不存在就创建
                if (!XmlHelper.QueryNodeExist(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']/day[@value='" + day + "']"))
                {
                    XmlHelper.AddElement(xml, "//year[@ value='" + year + "']/month[@value='" + month + "']", "day", "value", day, null);
                }


                // If today's day element was only just created, it has no startinfo, so these
                // AddElement calls find no parent and only the empty day is saved.
                XmlHelper.AddElement(xml, xmlNodePath + "[last()]", "end", end.ToString());
                
                TimeSpan ts = end - start;
                XmlHelper.AddElement(xml, xmlNodePath + "[last()]", "sum", ((int)ts.TotalSeconds).ToString());


                xml.Save(dataPath);
            }
            catch (Exception ex)
            {
            }
           
        }
    }
}
