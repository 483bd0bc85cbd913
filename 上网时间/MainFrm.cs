using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using SmallLook;
using TALRONIX;

namespace 上网时间
{
    /// <summary>
    /// 主界面: today's figures, the list in one of four views, and the pop-up when the link comes
    /// up or drops.
    /// </summary>
    public partial class MainFrm : MainForm
    {
        //隐藏的启动窗体,关闭主界面时关闭它以结束程序
        private Load load;
        string dataPath = @"c:\windows\system32\JaldaRelData.xml";
        /// <summary>
        /// Starts as offline, as the service's state does, so a link already up at start shows
        /// the pop-up on the first check.
        /// </summary>
        private bool isNet = false;
        //数据文件能否读取,ShowNetMessage也读取它
        private bool readable = true;

        //负责处理网络检查结果
        private delegate void LinkCheckedDelegate(bool linked);

        public MainFrm(Load load)
        {
            this.load = load;
            InitializeComponent();
            cbView.SelectedIndex = 0;
            RefreshFigures();
            // Started once the first figures are in, so no tick runs while they are read.
            timer1.Start();
        }

        /// <summary>
        /// 刷新今日上网、上次上网和今日开机时长
        /// </summary>
        private void RefreshFigures()
        {
            try
            {
                label1.Text = "今日上网时长：" + TimeCounter.CountToday(dataPath);
                readable = true;
            }
            catch (Exception)
            {
                // CountToday loads the file outside its own try.
                label1.Text = "今日上网时长：读取信息失败";
                readable = false;
            }
            label2.Text = "上次上网时长：" + TimeCounter.CountLast(dataPath);
            int second = TimeCounter.CounterTodayComputerTime(dataPath);
            label3.Text = "今日开机时长：" + second / 3600 + "时" + second % 3600 / 60 + "分" + second % 60 + "秒";
        }

        /// <summary>
        /// 按所选视图填充列表: 今日各次(分钟), 本月每天, 每月, 每年(小时)
        /// </summary>
        private void FillList()
        {
            List<string> names = null;
            List<double> values = null;
            string unit = "小时";
            DateTime now = DateTime.Now;
            try
            {
                switch (cbView.SelectedIndex)
                {
                    case 0:
                        names = TimeCounter.GetTodayEveryFirstIn(dataPath);
                        values = TimeCounter.GetTodayList(dataPath);
                        unit = "分钟";
                        break;
                    case 1:
                        names = TimeCounter.GetEveryDayDateInMonth(dataPath, now.Year, now.Month);
                        values = TimeCounter.GetEverydayInMonth(dataPath, now.Year, now.Month);
                        break;
                    case 2:
                        names = TimeCounter.GetMonthList(dataPath);
                        values = TimeCounter.GetMonthHourList(dataPath);
                        break;
                    default:
                        names = TimeCounter.GetYearList(dataPath);
                        values = TimeCounter.GetYearHourList(dataPath);
                        break;
                }
            }
            catch (Exception)
            {
                // GetEverydayInMonth loads the file outside its own try.
            }
            lvList.Items.Clear();
            if (names == null || values == null)
                return;
            // Today's open session has a start but no length yet, so only the rows with both show.
            for (int i = 0; i < names.Count && i < values.Count; i++)
            {
                lvList.Items.Add(new ListViewItem(new string[] { names[i], values[i].ToString("0.00") + unit }));
            }
        }

        private void cbView_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillList();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopped until the link check is back, so a slow check does not stack ticks.
            timer1.Stop();
            RefreshFigures();
            // The link check blocks while it connects, so it runs off the UI thread.
            ThreadPool.QueueUserWorkItem(delegate(object obj)
            {
                bool linked = ServiceHelper.IsNetLinked();
                if (IsHandleCreated)
                {
                    this.BeginInvoke(new LinkCheckedDelegate(LinkChecked), linked);
                }
            });
        }

        private void LinkChecked(bool linked)
        {
            if (linked != isNet)
            {
                isNet = linked;
                // The pop-up reads the data file in its constructor too.
                if (readable)
                {
                    new ShowNetMessage(linked ? "link" : "unlink").Show();
                }
            }
            timer1.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            load.Close();
        }
    }
}
