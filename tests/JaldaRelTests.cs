/*
 * Checks how the JaldaRel service records sessions in the data file. One test runs the service's
 * own start and stop with a link up; the others call ServiceUtil's writers on an in-memory
 * document.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using JaldaRel;
using Xunit;

namespace Tests
{
    public class JaldaRelTests : InTempFolder
    {
        static void Call(object service, string name, params object[] args)
        {
            // OnStart and OnStop are not public, so they are found and called by reflection; an
            // exception inside them arrives wrapped in TargetInvocationException.
            service.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, args);
        }

        [Fact]
        public void StartAndStopOnlineWriteStartinfoAndCloseTheOpenItemInPlace()
        {
            using (new Internet())
            {
                GALRILIANetTimeCount service = new GALRILIANetTimeCount();
                Call(service, "OnStart", new object[] { new string[0] });
                // Three and a half seconds online make the session at least one second long, which
                // the last check needs.
                Thread.Sleep(3500);
                Call(service, "OnStop");
            }
            XmlDocument xml = Saved();
            Assert.Equal(new[] { "start", "end", "sum" }, Children(xml.SelectSingleNode("//day[@value='" + DateTime.Now.Day + "']/startinfo")));
            XmlNode item = Assert.Single(xml.SelectNodes("//item").Cast<XmlNode>());
            Assert.Equal(new[] { "in", "out", "sum" }, Children(item));
            double seconds = (DateTime.Parse(item["out"].InnerText) - DateTime.Parse(item["in"].InnerText)).TotalSeconds;
            // The stored sum may be one second off the difference of out and in: times 3 s apart
            // pass sums from 2 to 4.
            Assert.InRange(int.Parse(item["sum"].InnerText), seconds - 1, seconds + 1);
            Assert.True(seconds >= 1);
        }

        [Fact]
        public void SessionAsDoCountWritesItLeavesOneItemOfInOutSum()
        {
            XmlDocument xml = XmlHelper.CreateXml("JaldaRel");
            DateTime inTime = DateTime.Now.AddSeconds(-30);
            using (StreamWriter log = new StreamWriter("log.txt"))
            {
                ServiceUtil.WriteInOutXml(xml, inTime, DataFile, log);
                // Closing the open item 25 s after it began must fill in out and sum in that same
                // item, not add a second one.
                ServiceUtil.ChangeNetXml(xml, inTime.AddSeconds(25), 25, DataFile, log);
            }
            XmlNode item = Assert.Single(Saved().SelectNodes("//year/month/day/item").Cast<XmlNode>());
            Assert.Equal(new[] { "in", "out", "sum" }, Children(item));
            Assert.Equal(inTime.ToString(), item["in"].InnerText);
            Assert.Equal(inTime.AddSeconds(25).ToString(), item["out"].InnerText);
            Assert.Equal("25", item["sum"].InnerText);
        }

        [Fact]
        public void ChangeAndEndWithoutAnOpenEntryTodayWriteNothing()
        {
            XmlDocument xml = XmlHelper.CreateXml("JaldaRel");
            using (StreamWriter log = new StreamWriter("log.txt"))
            {
                // With no open entry for today the change call saves nothing, so the file never
                // appears; the end call then saves a file without a startinfo.
                ServiceUtil.ChangeNetXml(xml, DateTime.Now, 5, DataFile, log);
            }
            Assert.False(File.Exists(DataFile));
            ServiceUtil.WriteEndXml(xml, DateTime.Now, DateTime.Now, DataFile);
            Assert.Null(Saved().SelectSingleNode("//startinfo"));
        }
    }
}
