/*
 * Runs a start-up splash screen. Once the form is shown, a worker thread walks through five
 * stages, moving the progress bar from 1 to 5 and updating the label at each stage. The stages
 * check and start the JaldaRel service, make sure the shared XML data file exists, swap in a
 * pending updater executable, test the network, and prune malformed entries from the data file.
 * Only when the network test passes, it also compares a version read from a web page with the one
 * in config.xml. The worker never touches controls directly; each change goes through this.Invoke
 * with one of the delegate fields. At the end the main form is built, this form is hidden and the
 * main form is shown, all on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Net;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using System.ServiceProcess;
using JaldaRel;
using SmallLook;
using TALRONIX;

namespace 上网时间
{
    public partial class Load : Form
    {
        /// <summary>
        /// Built inside newmainMethod through Invoke, so the main form is created on the UI thread;
        /// it receives this splash form as its constructor argument.
        /// </summary>
        private MainFrm main;
        Thread t;
        /// <summary>
        /// Folder of the executable, used when swapping the updater files; GetCurrentVer reads
        /// config.xml from the process working directory instead.
        /// </summary>
        string currentDirectory = Application.StartupPath;
        /// <summary>
        /// Same fixed path as the one MainFrm and ShowNetMessage read; a change here must be made
        /// in all of them.
        /// </summary>
        string dataPath = @"c:\windows\system32\JaldaRelData.xml";

        //负责改变Label的文本
        private ChangeTextDelegate changetext;
        /// <summary>
        /// Each delegate type here wraps one UI update so the worker thread in prepare can pass it
        /// to this.Invoke; the matching fields stay null until prepare assigns them at its start.
        /// </summary>
        private delegate void ChangeTextDelegate(string text);
        private void changetextMothod(string s)
        {
            label1.Text = s;
        }

        //负责隐藏该窗体
        private HideLoadDelegate hideload;
        private delegate void HideLoadDelegate();
        private void hideloadMethod()
        {
            this.Hide();
        }

        //负责创建主界面
        private NewMainDelegate newmain;
        private delegate void NewMainDelegate();
        private void newmainMethod()
        {
            main = new MainFrm(this);
        }

        //负责开启主界面
        private ShowMainDelegate showmain;
        private delegate void ShowMainDelegate();
        private void showmainMethod()
        {
            main.Show();
        }

        //负责改变进度条
        private ChangeProbarDelegate changeprobar;
        private delegate void ChangeProbarDelegate(int i);
        private void changeProbarMethod(int i)
        {
            // The value must stay within the bar's range, 0 to the Maximum of 5 set in the
            // constructor; prepare passes the stage numbers 1 through 5.
            probarLoad.Value = i;
        }

        //负责改变字体颜色
        private ChangeFontColorDelegate changefontcolor;
        private delegate void ChangeFontColorDelegate(Color color);
        private void changefontcolorMethod(Color color)
        {
            label1.ForeColor = color;
        }

        #region 窗体负责监听
        public Load()
        {
            //双缓存
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            // Five is the number of stages prepare reports, so stage 5 fills the bar.
            probarLoad.Maximum = 5;
            // Reading Handle creates the window if needed. The region clips the borderless form to
            // a rounded rectangle inset one pixel, with 19-pixel corner ellipses.
            int hRgn = Win32.CreateRoundRectRgn(1, 1, Width - 1, Height - 1, 19, 19);
            Win32.SetWindowRgn(this.Handle, hRgn, true);
        }

        /// <summary>
        /// 准备函数
        /// </summary>
        private void prepare()
        {
            // Set only by the network stage; it picks the loop used in CheckDataFileRight and
            // decides whether the update check runs.
            bool isNetLink = false;
            //为委托赋值
            changetext = new ChangeTextDelegate(changetextMothod);
            hideload = new HideLoadDelegate(hideloadMethod);
            newmain = new NewMainDelegate(newmainMethod);
            showmain = new ShowMainDelegate(showmainMethod);
            changeprobar = new ChangeProbarDelegate(changeProbarMethod);
            changefontcolor = new ChangeFontColorDelegate(changefontcolorMethod);

            //-------------------------------
            this.Invoke(changeprobar, 1);
            this.Invoke(changetext, "正在检查服务...");
            System.Threading.Thread.Sleep(500);
            // Nothing happens here when CheckService returns true; otherwise, after a two-second
            // pause, the service is started.
            if (!ServiceHelper.CheckService())
            {
                System.Threading.Thread.Sleep(2000);
                this.Invoke(changetext, "服务安装成功...");
                StartService();
            }
                

            //---------------------------------
            this.Invoke(changeprobar, 2);
            this.Invoke(changetext, "正在检查数据文件...");
            System.Threading.Thread.Sleep(500);
            // Creates the file when it is missing, so the checks below and the other forms reading
            // this path find a document.
            if (!System.IO.File.Exists(dataPath))
            {
                XmlDocument doc = XmlHelper.CreateXml("JaldaRel");
                XmlHelper.Save(doc, dataPath);
            }
            // Update.exe is deleted first because File.Move throws when the destination exists;
            // File.Delete does nothing when Update.exe is absent.
            if (File.Exists(currentDirectory + "/UpdateNew.exe"))
            {
                File.Delete(currentDirectory + "/Update.exe");
                File.Move(currentDirectory + "/UpdateNew.exe", currentDirectory + "/Update.exe");
            }

            //-------------------------------------------
            this.Invoke(changeprobar, 3);
            this.Invoke(changetext, "正在检查网络...");
            if (ServiceHelper.IsNetLinked()) 
            {
                isNetLink = true;
            }
            else
            {
                this.Invoke(changetext, "网络不可用...");
				System.Threading.Thread.Sleep(500);
            }

            //--------------------------------------------
            this.Invoke(changeprobar, 4);
            this.Invoke(changetext, "正在检查文件正确性...");
			System.Threading.Thread.Sleep(400);
            // Runs whether or not the network is up; the flag only selects which pruning loop is
            // used.
            CheckDataFileRight(isNetLink);

            if (isNetLink)
            {
                //检查更新程序
                this.Invoke(changetext, "正在检查更新...");
                DownLoadUpdateList();
            }

            // Resets the colour that DownLoadUpdateList may have turned red, before the final
            // message.
            this.Invoke(changefontcolor, Color.Purple);
            this.Invoke(changeprobar, 5);
            this.Invoke(changetext, "检查完毕,正在加载程序...");
            System.Threading.Thread.Sleep(500);
            // The order matters: showmain uses the main field that newmain assigns, and the splash
            // is hidden before the main form appears.
            this.Invoke(newmain);
            this.Invoke(hideload);
            this.Invoke(showmain);
        }

        /// <summary>
        /// 启动服务
        /// </summary>
        private static void StartService()
        {
            // Start is called only when the service is Stopped; running or pending states are left
            // alone, and the call does not wait for the service to reach Running.
            ServiceController sc = new ServiceController();
            sc.ServiceName = "JaldaRel";
            if (sc.Status == ServiceControllerStatus.Stopped)
            {
                sc.Start();
            }
        }

        /// <summary>
        /// 检查数据文件格式
        /// </summary>
        private void CheckDataFileRight(bool isNetLink)
        {
            bool isErr = false;
            XmlDocument doc = new XmlDocument();
            try
            {
                // Any exception while loading, querying or saving lands in the catch below and is
                // reported as a failed check.
                doc.Load(dataPath);
                string xpath = "//item";
                XmlNodeList list = XmlHelper.QueryNodePathList(doc, xpath);
                // With no item nodes the method returns without checking startinfo nodes and
                // without saving.
                if (list == null || list.Count == 0)
                {
                    return;
                }
                if (isNetLink)
                {
                    for (int i = 0; i < list.Count - 1; i++)
                    {
                        // Each item is expected to hold exactly three children; an item with any
                        // other count is removed from its parent and the fix is flagged.
                        if (list[i].ChildNodes.Count != 3)//一个时间段的数据包含3个元素,1中断时间，2启动最低时间，3中断最高时间
                        {
                            list[i].ParentNode.RemoveChild(list[i]);
                            isErr = true;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i].ChildNodes.Count != 3)//一个时间段的数据包含3个元素,1中断时间，2启动最低时间，3中断最高时间
                        {
                            list[i].ParentNode.RemoveChild(list[i]);
                            isErr = true;
                        }
                    }
                }
                
                // startinfo nodes follow the same three-child rule; if there are none, the item
                // fixes above are not saved.
                xpath = "//startinfo";
                XmlNodeList list2 = XmlHelper.QueryNodePathList(doc, xpath);
                if (list2 == null || list2.Count == 0)
                {
                    return;
                }
                for (int i = 0; i < list2.Count - 1; i++)
                {
                    if (list2[i].ChildNodes.Count != 3)//一个时间段的数据包含3个元素,1中断时间，2启动最低时间，3中断最高时间
                    {
                        list2[i].ParentNode.RemoveChild(list2[i]);
                        isErr = true;
                    }
                } 
                
                // The file is saved whenever both node kinds exist, even when nothing was removed;
                // the message appears only when isErr is set.
                doc.Save(dataPath);
                if (isErr)
                {
                    this.Invoke(changetext, "发现数据文件错误，已修正...");
                    System.Threading.Thread.Sleep(800);
                }

            }
            catch (Exception)
            {
                this.Invoke(changetext, "检查数据文件正确性失败...");
                System.Threading.Thread.Sleep(500);
            }
        }

        /// <summary>
        /// 从博客上下载更新列表
        /// </summary>
        private void DownLoadUpdateList()
        {
            try
            {
                List<string> updateInfos;
                // A download failure propagates out of GetHtml to the catch below.
                string blogContent = GetHtml("http://www.blog.example/archive/2010/04/28/1723186.html", "utf-8");
                // Each StringUtil.GetHtmls call gets a start and an end marker, and only its first
                // result is used. The ver markers target escaped tags, so a post containing
                // &lt;ver&gt;1.3&lt;/ver&gt; is expected to yield 1.3.
                updateInfos = StringUtil.GetHtmls("<div class=\"postText\">", "<div id=\"MySignature\">", blogContent);
                //获取更新的版本号
                double onlineVer = double.Parse(StringUtil.GetHtmls("ver&gt;", "&lt;/ver", updateInfos[0])[0]);
                //获取详细说明
                string description = StringUtil.GetHtmls("description&gt;", "&lt;/description", updateInfos[0])[0];
                //获取更新的文件列表
                List<string> fileList = StringUtil.GetHtmls("file&gt;", "&lt;/file", updateInfos[0]);
                // Strictly greater: an online 1.3 against a local 1.2 turns the text red, while
                // equal versions count as no update.
                if (onlineVer > GetCurrentVer())
                {
                    this.Invoke(changefontcolor, Color.Red);
                    this.Invoke(changetext, "软件有新版本，请注意升级...");
                    System.Threading.Thread.Sleep(1000);
                }
                else
                {
                    this.Invoke(changetext, "无可用更新...");
                }
                System.Threading.Thread.Sleep(800);
            }
            catch (Exception)
            {
                // Covers every failure above, including an empty result list, an unparsable number
                // or an unreadable config.xml.
                this.Invoke(changetext, "检查更新失败");
            }
        }

        /// <summary>
        /// 获取网页的HTML方法
        /// </summary>
        /// <param name="uri">网址</param>
        /// <param name="encodingname">编码名</param>
        /// <returns></returns>
        public string GetHtml(string uri, string encodingname)
        {
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
                // GetResponse throws if no response arrives within 3000 ms.
                httpWebRequest.Timeout = 3000;
                //改一下请求头，伪装成浏览器的请求
                httpWebRequest.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 5.1; en-US) AppleWebKit/533.2 (KHTML, like Gecko) Chrome/5.0.342.9 Safari/533.2 ChromePlus/1.3.9.0";

                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    Stream stream = httpWebResponse.GetResponseStream();
                    // Encoding.GetEncoding throws for an unknown encoding name.
                    StreamReader streamReader = new StreamReader(stream, Encoding.GetEncoding(encodingname));

                    string content = streamReader.ReadToEnd();
                    streamReader.Close();
                    return content;
                }
            }
            catch (Exception)
            {
                // Rethrows with the original stack, so callers such as DownLoadUpdateList handle
                // the failure.
                throw;
            }
        }

        /// <summary>
        /// 获取当前配置中的版本号
        /// </summary>
        /// <returns></returns>
        private double GetCurrentVer()
        {
            // Relative to Environment.CurrentDirectory, not Application.StartupPath, so the result
            // depends on the working directory the process was started with.
            string configFilePath = System.Environment.CurrentDirectory + "/config.xml";
            XmlDocument doc = new XmlDocument();
            doc.Load(configFilePath);
            // A missing file, missing attribute or non-numeric value throws to the caller.
            return double.Parse(XmlHelper.QueryAttribute(doc, "//ver", "value"));
        }

        /// <summary>
        /// 测试能否连接到指定主机未采用
        /// </summary>
        /// <returns>如果能obj连接或收发数据则返回true,不能则返回false</returns>
        public static bool IsNetLinked()
        {
            try
            {
                using (Socket linkTest = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // The socket is passed as the async state so AscIsLinked can finish the
                    // connect on it.
                    IAsyncResult iar = linkTest.BeginConnect("www.baidu.com", 80, new AsyncCallback(AscIsLinked), linkTest);
                    // Waits at most 1000 ms; a slower connect returns false below, and disposing
                    // the socket ends the attempt.
                    iar.AsyncWaitHandle.WaitOne(1000);

                    // A finished attempt that failed leaves the socket unconnected.
                    if (iar.IsCompleted) return linkTest.Connected;
                    return false;
                }
            }
            catch (Exception)
            {
                // Failures such as host-name resolution errors are reported as no link.
                return false;
            }
        }

        private static void AscIsLinked(IAsyncResult ar)
        {
            Socket linkTest = ar.AsyncState as Socket;
            try
            {
                // EndConnect is required to finish the async connect, and its failure is ignored
                // here; IsNetLinked reads the outcome from Connected.
                linkTest.EndConnect(ar);
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// 窗体显示后隐藏改窗体，启动主窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Load_Shown(object sender, EventArgs e)
        {
            // Started from Shown so the window handle exists for Invoke and the splash is painted
            // while the checks run; a new Thread is a foreground thread by default.
            t = new Thread(prepare);
            t.Start();
        }
        #endregion
    }
}
