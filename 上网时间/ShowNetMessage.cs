/*
 * Shows a small pop-up with online durations read by TimeCounter from the shared data file. It
 * slides the pop-up into place, counts down in its title, slides it back and closes it. The
 * constructor fills the labels and waits for a window handle. The Shown handler then queues
 * MoveForm on the thread pool, which makes every UI change through Invoke.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TALRONIX;
using System.Threading;

namespace 上网时间
{
    public partial class ShowNetMessage : MainForm
    {
        //改变窗体位置委托
        private ChangeLocation changeLocationDelegate;
        private delegate void ChangeLocation(int x, int y);
        //关闭窗口委托
        private CloseForm closeDelegate;
        private delegate void CloseForm();
        //改变标题委托
        private ChangeTitleDelegate changeTitle;
        private delegate void ChangeTitleDelegate(string title);
        /// <summary>
        /// Only the exact string "link" selects the two-line view of today's and the last
        /// durations; any other value, null included, shows one line.
        /// </summary>
        private string islink = null;
        string dataPath = @"c:\windows\system32\JaldaRelData.xml";

        public ShowNetMessage(string islink)
        {
            this.Focus();
            this.closeDelegate = new CloseForm(CloseMethod);
            this.changeTitle = new ChangeTitleDelegate(ChangeTitleMethod);
            this.islink = islink;
            InitializeComponent();

            //计算窗体左上边坐标
            int workH = Screen.PrimaryScreen.WorkingArea.Height;
            int workW = Screen.PrimaryScreen.WorkingArea.Width;

            // Right-aligns the form to the primary working area, for example 1920 - 300 = 1620,
            // with Y set to the full working-area height.
            this.XLocation = workW - this.Width;
            this.YLocation = workH;
            if (islink == "link")
            {
                label1.Text = "今日上网时长：" + TimeCounter.CountToday(dataPath);
                label2.Text = "上次上网时长：" + TimeCounter.CountLast(dataPath);
            }
            else
            {
                label1.Text = "本次上网时间：" + TimeCounter.CountLast(dataPath);
            }
            // Blocks until the window handle exists, since Invoke from the worker thread needs
            // one.
            while (!this.IsHandleCreated)
            {
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// 窗体移动方法
        /// </summary>
        /// <param name="newPos"></param>
        private void MoveForm(Point newPos)
        {
            Point old = this.Location;
            // Each step is one tenth of the distance: starting at Y 1040 with a target of 840
            // gives a tick of -20, so ten steps reach 840.
            Double tick = (newPos.Y - this.Location.Y) / 10.0;
            //共移动10次
            for (int i = 1; i <= 10; i++)
            {
                this.Invoke(changeLocationDelegate, this.Location.X, (int)(old.Y + tick * i));
                Thread.Sleep(50);//每次移动五十毫秒
            }
            // Titles count down from 5 to 0, one per second, for six seconds in all.
            for (int i = 0; i < 6; i++)
            {
                this.Invoke(changeTitle, "时间提醒("+(5-i).ToString()+"秒后自动关闭)");
                Thread.Sleep(1000);
            }
            // Steps back from newPos by the same tick, reversing the slide in: 860, 880 and so on
            // up to 1040 in the example above.
            for (int i = 1; i <= 10; i++)
            {
                this.Invoke(changeLocationDelegate, this.Location.X, (int)(newPos.Y - tick * i));
                Thread.Sleep(50);//每次移动五十毫秒
            }
            this.Invoke(closeDelegate);
        }

        private void ChangeLocatonMethod(int x, int y)
        {
            this.Location = new Point(x, y);
        }

        private void CloseMethod()
        {
            this.Close();
        }

        private void ChangeTitleMethod(string s)
        {
            this.FormTitle = s;
        }

        private void ShowNetMessage_Shown(object sender, EventArgs e)
        {
            int height = Screen.PrimaryScreen.WorkingArea.Height;
            int width = Screen.PrimaryScreen.WorkingArea.Width;
            // Assigned before the work item is queued because MoveForm invokes it.
            changeLocationDelegate = new ChangeLocation(ChangeLocatonMethod);
            ThreadPool.QueueUserWorkItem(delegate(object obj)
            {
                // The target Y of height minus Height puts the bottom edge on the working area's
                // bottom.
                this.MoveForm(new Point(width - this.Width, height - this.Height));
            });
        }

        protected override void btclose_Click(object sender, EventArgs e)
        {
            // Only hides the form; MoveForm keeps running and closes it when its steps finish.
            this.Visible = false;
        }
    }
}
