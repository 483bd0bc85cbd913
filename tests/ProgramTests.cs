/*
 * Drives the program's forms on the test thread. Pump runs the message loop so that their timers
 * and handlers fire, Part finds controls by name, and Call reaches private members by reflection.
 * Data files are built with SmallLookTests' helpers, and the link is an Internet listener. The
 * real JaldaRel service is started in the program's folder, so every test that starts it stops it
 * in a finally block through StopService.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using SmallLook;
using Xunit;
using 上网时间;

namespace Tests
{
    public class ProgramTests : InTempFolder
    {
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Static is included so that Call can also reach static methods when it is given a Type.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static T Part<T>(Form form, string name) where T : Control
        {
            // Searches nested containers too and takes the first match; a name that is not found
            // throws.
            return (T)form.Controls.Find(name, true)[0];
        }

        static void Call(object target, string name, params object[] args)
        {
            (target as Type ?? target.GetType()).GetMethod(name, Private).Invoke(target is Type ? null : target, args);
        }

        /// <summary>
        /// Runs the message loop of the test thread until done() holds or the seconds run out.
        /// </summary>
        static void Pump(Func<bool> done, int seconds)
        {
            // Returns quietly when the time runs out; the caller's assertions then fail.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        static IEnumerable<T> Open<T>() where T : Form
        {
            // A copy, since forms may close and leave OpenForms while the caller goes through the
            // list.
            return Application.OpenForms.OfType<T>().ToList();
        }

        /// <summary>
        /// Stops the service that the stand-in started: kill makes mono-service run OnStop.
        /// </summary>
        static void StopService()
        {
            // The lock file holds the id of the mono-service process, and it is the same file that
            // ServiceController.Status reads.
            string lockFile = Path.Combine(Folder, "JaldaRel.lock");
            if (File.Exists(lockFile))
            {
                // A signal that comes before mono-service has started the service is lost.
                Pump(() => false, 4);
                // kill without a signal option sends SIGTERM.
                Process.Start("kill", File.ReadAllText(lockFile).Trim()).WaitForExit();
            }
            // Stopped means the lock file is gone; when there was none to begin with, this returns
            // at once.
            Pump(() => !File.Exists(lockFile), 10);
        }

        /// <summary>
        /// A splash whose label delegates are set as prepare() sets them, for calling one check.
        /// </summary>
        static Load Prepared()
        {
            Load load = new Load();
            foreach (string name in new[] { "changetext", "changefontcolor" })
            {
                FieldInfo field = typeof(Load).GetField(name, Private);
                // Each field gets a delegate bound to this splash's own method of the matching
                // name, so the label updates made by the checks work without running prepare.
                field.SetValue(load, Delegate.CreateDelegate(field.FieldType, load, name == "changetext" ? "changetextMothod" : "changefontcolorMethod"));
            }
            return load;
        }

        static string TodayFile()
        {
            DateTime now = DateTime.Now;
            // Today's day gets closed items of 600 and 1200 s and a startinfo that began 3725 s
            // ago, and an older day of 7200 s sits in 2024. So today totals 1800 s (0时30分0秒), the
            // last session is 1200 s (0时20分0秒), and the computer has been on for 1 h 2 min 5 s.
            string today = SmallLookTests.Day(now.Year, now.Month, now.Day, 600, 1200).Replace("</day>", "<startinfo><start>" + now.AddSeconds(-3725) + "</start></startinfo></day>");
            File.WriteAllText(DataFile, "<JaldaRel><year value='2024'><month value='3'><day value='5'>" + SmallLookTests.Item(7200) + "</day></month></year>" + today + "</JaldaRel>");
            return DataFile;
        }

        [Fact]
        public void SplashRunsItsChecksOfflineStartsTheServiceAndOpensTheMainWindow()
        {
            // The service's working folder is the program's: both use the data file there.
            Environment.CurrentDirectory = Folder;
            // Removed so that the start checked below is one written by the service during this
            // run.
            File.Delete(DataFile);
            // UpdateNew.exe should replace Update.exe during the splash, which the asserts after
            // the loop check by content.
            File.WriteAllText(Path.Combine(Folder, "Update.exe"), "old");
            File.WriteAllText(Path.Combine(Folder, "UpdateNew.exe"), "new");
            Load load = new Load();
            // The program's folder (Application.StartupPath, here the test host's).
            typeof(Load).GetField("currentDirectory", Private).SetValue(load, Folder);
            Label label = Part<Label>(load, "label1");
            ProgressBar bar = Part<ProgressBar>(load, "probarLoad");
            List<string> texts = new List<string>();
            // Starts at 0 so that only changes of the bar are recorded, one entry per new value.
            List<int> steps = new List<int> { 0 };
            label.TextChanged += delegate { texts.Add(label.Text); };
            try
            {
                load.Show();
                Pump(() =>
                {
                    // The bar is sampled once per pump round, so a value held for less than one
                    // round could go unseen.
                    if (bar.Value != steps.Last())
                        steps.Add(bar.Value);
                    return Open<MainFrm>().Any(f => f.Visible);
                }, 30);
                // The bar must pass through each value from 0 to 5 in turn.
                Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, steps);
                Assert.Contains("服务安装成功...", texts);
                Assert.Contains("网络不可用...", texts);
                // Offline, the update check is not reached.
                Assert.DoesNotContain("正在检查更新...", texts);
                Assert.False(load.Visible);
                Assert.Equal("new", File.ReadAllText(Path.Combine(Folder, "Update.exe")));
                Assert.False(File.Exists(Path.Combine(Folder, "UpdateNew.exe")));
                // The service writes its start on its own schedule; this waits up to 10 s for it.
                Pump(() => File.ReadAllText(DataFile).Contains("<start>"), 10);
                Assert.Equal("JaldaRel", Saved().DocumentElement.Name);
                Assert.NotNull(Saved().SelectSingleNode("//startinfo/start"));
                Assert.True(ServiceHelper.CheckService());
                Open<MainFrm>().Single().Close();
                // Closing the main window must also dispose the splash handed to it.
                Assert.True(load.IsDisposed);
            }
            finally
            {
                // Runs even after a failed assert, so no later test meets a running service.
                StopService();
                File.Delete(DataFile);
                File.Delete(Path.Combine(Folder, "Update.exe"));
            }
        }

        [Fact]
        public void CheckServiceTellsMissingStoppedAndRunning()
        {
            string exe = Path.Combine(Folder, "JaldaRel.exe");
            // With JaldaRel.exe moved away, GetServices no longer lists the service, so it counts
            // as not installed.
            File.Move(exe, exe + ".away");
            try
            {
                Assert.False(ServiceHelper.CheckService());
            }
            finally
            {
                File.Move(exe + ".away", exe);
            }
            // Installed again but not started: still false.
            Assert.False(ServiceHelper.CheckService());
            // StartService is a static private method of Load.
            Call(typeof(Load), "StartService");
            try
            {
                // CheckService itself is the wait condition.
                Pump(ServiceHelper.CheckService, 10);
                Assert.True(ServiceHelper.CheckService());
            }
            finally
            {
                StopService();
            }
            Assert.False(ServiceHelper.CheckService());
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 2)]
        public void RepairRemovesBrokenEntriesButTheOpenOnesOnline(bool online, int itemsLeft)
        {
            // An item whose in and out are not dates and which has no sum.
            string broken = "<item><in>x</in><out>y</out></item>";
            // The day holds one good 60 s item, two broken items and three startinfos: start only,
            // complete, start only.
            File.WriteAllText(DataFile, "<JaldaRel><year value='2024'><month value='3'><day value='5'>" + SmallLookTests.Item(60) + broken
                + "<startinfo><start>x</start></startinfo><startinfo><start>x</start><end>y</end><sum>1</sum></startinfo><startinfo><start>x</start></startinfo>"
                + broken + "</day></month></year></JaldaRel>");
            using (Load load = Prepared())
            {
                // The online flag is handed in, so both cases run without a network.
                Call(load, "CheckDataFileRight", online);
                Assert.Equal("发现数据文件错误，已修正...", Part<Label>(load, "label1").Text);
            }
            XmlDocument xml = Saved();
            // Offline only the good item remains; online one more item is kept. The first item
            // left has all three children.
            Assert.Equal(itemsLeft, xml.SelectNodes("//item").Count);
            Assert.Equal(3, xml.SelectSingleNode("//item").ChildNodes.Count);
            // Of the startinfos, the complete one and one start-only one remain.
            Assert.Equal(new[] { 3, 1 }, xml.SelectNodes("//startinfo").Cast<XmlNode>().Select(n => n.ChildNodes.Count));
        }

        [Theory]
        [InlineData("ver&gt;1.1&lt;/ver", "软件有新版本，请注意升级...", "Red")]
        [InlineData("ver&gt;1.0&lt;/ver", "无可用更新...", "Purple")]
        [InlineData("", "检查更新失败", "Purple")]
        public void UpdateCheckComparesThePageVersionWithConfig(string info, string text, string color)
        {
            // Puts the program's config.xml, whose version the page is compared with, in the
            // test's working folder.
            File.Copy(Path.Combine(Folder, "config.xml"), "config.xml");
            // The page imitates a blog post: the update entry, HTML-escaped, sits inside a
            // postText div and ends at the MySignature div. The empty case gives a page with
            // neither marker. Version 1.1 reads as newer than config.xml's version, and 1.0 does
            // not.
            string page = info == "" ? "<html>moved</html>" : "<div class=\"postText\">&lt;update&gt;&lt;" + info + "&gt;&lt;description&gt;新&lt;/description&gt;&lt;file&gt;a.exe&lt;/file&gt;<div id=\"MySignature\">";
            using (new Internet { Page = page })
            using (Load load = Prepared())
            {
                Call(load, "DownLoadUpdateList");
                Assert.Equal(text, Part<Label>(load, "label1").Text);
                Assert.Equal(color, Part<Label>(load, "label1").ForeColor.Name);
            }
        }

        [Fact]
        public void GetHtmlsListsEveryPieceBetweenTheMarkersInOrder()
        {
            // Pieces come back in order, the empty one included; the last <a> has no closing
            // marker and is dropped.
            Assert.Equal(new List<string> { "1", "", "3" }, StringUtil.GetHtmls("<a>", "</a>", "x<a>1</a>y<a></a><a>3</a><a>4"));
            // A text without markers gives an empty list, not null.
            Assert.Empty(StringUtil.GetHtmls("<a>", "</a>", "none"));
        }

        [Fact]
        public void MainWindowShowsTheFiguresAndTheFourLists()
        {
            TodayFile();
            DateTime now = DateTime.Now;
            // The items' start, as the data file holds it (whole seconds).
            DateTime start = DateTime.Parse(SmallLookTests.Today.ToString());
            using (Load load = new Load())
            using (MainFrm main = new MainFrm(load))
            {
                // 600 + 1200 s today make 30 minutes; the last closed item is 1200 s.
                Assert.Equal("今日上网时长：0时30分0秒", Part<Label>(main, "label1").Text);
                Assert.Equal("上次上网时长：0时20分0秒", Part<Label>(main, "label2").Text);
                // Only the prefix is checked, since the computer time keeps growing past 1 h 2 min
                // 5 s.
                Assert.StartsWith("今日开机时长：1时2分", Part<Label>(main, "label3").Text);
                ComboBox view = Part<ComboBox>(main, "cbView");
                ListView list = Part<ListView>(main, "lvList");
                Func<string[][]> rows = () => list.Items.Cast<ListViewItem>().Select(i => new[] { i.SubItems[0].Text, i.SubItems[1].Text }).ToArray();
                // The time of day is written without zero padding, e.g. 9:5:7.
                string at = start.Hour + ":" + start.Minute + ":" + start.Second;
                // Day view: each closed item in minutes to two decimals, 600 s giving 10.00.
                Assert.Equal(new[] { new[] { at, "10.00分钟" }, new[] { at, "20.00分钟" } }, rows());
                view.SelectedIndex = 1;
                // Month view: today's 1800 s shown as 0.50 hours.
                Assert.Equal(new[] { new[] { now.Day + "日", "0.50小时" } }, rows());
                view.SelectedIndex = 2;
                // Today's closed last item counts in its month as in its day and year.
                Assert.Equal(new[] { new[] { "2024年3月", "2.00小时" }, new[] { now.Year + "年" + now.Month + "月", "0.50小时" } }, rows());
                view.SelectedIndex = 3;
                // Year view: 7200 s in 2024 and 1800 s this year.
                Assert.Equal(new[] { new[] { "2024年", "2.00小时" }, new[] { now.Year + "年", "0.50小时" } }, rows());
            }
        }

        [Fact]
        public void PopUpShowsItsTextsCountsDownAndCloses()
        {
            TodayFile();
            // The unlink pop-up shows the last session; the link pop-up shows today's total and
            // the last session.
            using (ShowNetMessage unlink = new ShowNetMessage("unlink"))
            {
                Assert.Equal("本次上网时间：0时20分0秒", Part<Label>(unlink, "label1").Text);
            }
            ShowNetMessage link = new ShowNetMessage("link");
            Assert.Equal("今日上网时长：0时30分0秒", Part<Label>(link, "label1").Text);
            Assert.Equal("上次上网时长：0时20分0秒", Part<Label>(link, "label2").Text);
            List<string> titles = new List<string>();
            Label title = Part<Label>(link, "lbtitle");
            title.TextChanged += delegate { titles.Add(title.Text); };
            link.Show();
            // Waits for the first tick of the countdown.
            Pump(() => titles.Count > 0, 5);
            // The pop-up sits at the bottom right of the primary screen's working area.
            Assert.Equal(Screen.PrimaryScreen.WorkingArea.Bottom - link.Height, link.Top);
            Assert.Equal(Screen.PrimaryScreen.WorkingArea.Right - link.Width, link.Left);
            // The close button hides the pop-up; the countdown goes on and disposes it at the end.
            Call(link, "btclose_Click", null, null);
            Assert.False(link.Visible);
            Pump(() => link.IsDisposed, 15);
            // The first title, 5 s, is the designer's own.
            Assert.Equal(Enumerable.Range(1, 5).Select(i => "时间提醒(" + (5 - i) + "秒后自动关闭)"), titles);
            Assert.True(link.IsDisposed);
        }

        [Fact]
        public void MainWindowShowsThePopUpWhenTheLinkComesUpAndDrops()
        {
            TodayFile();
            using (Load load = new Load())
            {
                MainFrm main = new MainFrm(load);
                main.Show();
                try
                {
                    using (new Internet())
                    {
                        // With the listener up, the main window notices the link and shows the
                        // link pop-up.
                        Pump(() => Open<ShowNetMessage>().Any(), 10);
                        Assert.StartsWith("今日上网时长：", Part<Label>(Open<ShowNetMessage>().Single(), "label1").Text);
                    }
                    // After the listener stops, the drop brings up the unlink pop-up with the last
                    // session of the data file.
                    Pump(() => Open<ShowNetMessage>().Any(f => Part<Label>(f, "label1").Text.StartsWith("本次上网时间：")), 10);
                    Assert.Contains(Open<ShowNetMessage>(), f => Part<Label>(f, "label1").Text == "本次上网时间：0时20分0秒");
                }
                finally
                {
                    // Pop-ups close themselves within their countdown; waiting for that keeps them
                    // from outliving the test.
                    Pump(() => !Open<ShowNetMessage>().Any(), 20);
                    main.Close();
                }
            }
        }

        [Fact]
        public void AnUnreadableDataFileShowsItsMessageAndMailsTheErrorOnline()
        {
            // Cut-off XML that cannot be parsed.
            File.WriteAllText(DataFile, "<JaldaRel><year");
            List<string> shown = new List<string>();
            // The message box runs its own modal loop on this thread. During that loop this
            // WinForms timer still ticks, reads each open box's texts and closes it.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 };
            closer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    shown.Add(string.Join("", box.Controls.Cast<Control>().Select(c => c.Text)) + box.Text);
                    box.Close();
                }
            };
            using (MailServer mail = new MailServer())
            using (new Internet())
            {
                closer.Start();
                // The unreadable file makes GetTodayList return null after its message is shown.
                Assert.Null(上网时间.TimeCounter.GetTodayList(DataFile));
                closer.Stop();
                // The mail session is over once the client has sent QUIT.
                Pump(() => mail.Said.ToString().Contains("QUIT"), 10);
                Assert.Contains("RCPT TO:<developer@localhost>", mail.Said.ToString());
            }
            // Exactly one message box was shown.
            Assert.Single(shown);
        }
    }
}
