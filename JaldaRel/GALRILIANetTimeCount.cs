/*
 * Runs as a Windows service that records, in an XML data file, when each service session starts
 * and ends and how long each network connection lasts. OnStart loads or creates the file, appends
 * today's startinfo and launches a thread running DoCount. DoCount checks connectivity about once
 * a second, opens an item when the link comes up, and refreshes that item's out and sum while the
 * link stays up and when it drops. OnStop and OnShutdown reload the file from disk and close
 * today's last startinfo, so they rely on each earlier change having been saved. The stop handlers
 * share inTime and start with the rest of the class.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using System.Xml;
using System.IO;
using System.Net.Sockets;

namespace JaldaRel
{
    public partial class GALRILIANetTimeCount : ServiceBase
    {
        /// <summary>
        /// Set in OnStart and read by OnStop, which aborts and joins it without a null check, so
        /// OnStop requires OnStart to have run first.
        /// </summary>
        Thread _countThread = null;

        /// <summary>
        /// Path of the XML data file; each reader loads it from disk or creates it with a JaldaRel
        /// root when it is missing.
        /// </summary>
        private string dataPath = "c:\\windows\\system32\\JaldaRelData.xml";
        /// <summary>
        /// Time of the current connection start, the default while none is recorded. OnStop reads
        /// it too, so it is shared with the polling thread.
        /// </summary>
        private DateTime inTime = new DateTime();
        /// <summary>
        /// Service start time recorded by OnStart; WriteEndXml subtracts it from the end time to
        /// give the session length in seconds.
        /// </summary>
        private DateTime start;
        // Held by each tick of the polling thread, so OnStop stops it between ticks.
        private readonly object tick = new object();

        public GALRILIANetTimeCount()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Body of the polling thread. isNet holds the last observed link state (0 down, 1 up), and
        /// the loop writes only on a transition or on selected ticks while up. The document is
        /// loaded once here and kept in memory, so each write saves this copy over the file.
        /// </summary>
        private void DoCount()
        {
            int isNet = 0;
            DateTime outTime = new DateTime();

            XmlDocument xml;
            //打开log文件
            using (StreamWriter logsw = new StreamWriter("c:\\windows\\system32\\GALRILIAServiceLog.txt", true))
            {
                //如果data文件存在 则加载它 否则创建它
                if (File.Exists(dataPath))
                {
                    xml = new XmlDocument();

                    try
                    {
                        // A load failure is caught without logging, which leaves xml an empty
                        // document with no root element.
                        xml.Load(dataPath);

                        logsw.WriteLine(System.DateTime.Now.ToString() + "\t数据文件加载成功");
                    }
                    catch(Exception ex)
                    {
                    }
                }
                else
                {
                    // The file is missing, so a document with only a declaration and an empty
                    // JaldaRel root is created and saved before polling starts.
                    xml = XmlHelper.CreateXml("JaldaRel");
                    xml.Save(dataPath);

                    logsw.WriteLine(System.DateTime.Now.ToString() + "\t数据文件不存在，重新创建成功");
                }
            }
            while (true)
            {
                // The sleep sits outside the lock, so OnStop can take tick while the thread is
                // waiting.
                Thread.Sleep(1000);
                //打开log文件
                lock (tick)
                using (StreamWriter logsw = new StreamWriter("c:\\windows\\system32\\GALRILIAServiceLog.txt", true))
                {
                    // Each tick makes a blocking TCP connect, so the real period is one second
                    // plus however long the connect takes.
                    if (ServiceUtil.IsNetLinked())
                    {
                        //record connect dateTime
                        //网络由断开变为连接
                        if (isNet == 0)
                        {
                            // Down-to-up transition: inTime is stored and WriteInOutXml appends a
                            // new item whose out is about equal to in and whose sum is about zero.
                            logsw.WriteLine(System.DateTime.Now.ToString() + "\t网络开始连接");

                            isNet = 1;
                            inTime = DateTime.Now;
                            //write in xml
                            ServiceUtil.WriteInOutXml(xml, inTime, dataPath,logsw);
                        }
                        else
                        {
                            outTime = DateTime.Now;
                            // Whole seconds since the connection started; the cast truncates, so
                            // 9.8 s gives 9.
                            int sum = (int)(outTime - inTime).TotalSeconds;

                            // Only multiples of 5 refresh the item: a tick at 9.8 s gives 9 and is
                            // skipped, a tick at 10.2 s gives 10 and writes.
                            if (sum % 5 == 0)
                            {
                                //write out xml
                                ServiceUtil.ChangeNetXml(xml, outTime, sum, dataPath, logsw);
                            }                           
                        }
                    }
                    else
                    {
                        if (isNet == 1)
                        {
                            // Up-to-down transition: the last item gets its final out time and
                            // length.
                            logsw.WriteLine(System.DateTime.Now.ToString() + "\t网络断开");

                            isNet = 0;
                            //record current dateTime
                            outTime = DateTime.Now;
                            int sum = (int)(outTime - inTime).TotalSeconds;
                            ServiceUtil.ChangeNetXml(xml, outTime, sum, dataPath, logsw);
                            // Resetting to the default marks that no connection is open; OnStop
                            // tests for exactly this value.
                            inTime = new DateTime();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads or creates the data file and records the start time as a new startinfo for today.
        /// A load failure is not caught here and propagates out of OnStart.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            //load or create xml
            XmlDocument xml;

            if (File.Exists(dataPath))
            {
                xml = new XmlDocument();
                xml.Load(dataPath);
            }
            else
            {
                xml = XmlHelper.CreateXml("JaldaRel");
                xml.Save(dataPath);
            }
            
            start = System.DateTime.Now;

            using (StreamWriter logsw = new StreamWriter("c:\\windows\\system32\\GALRILIAServiceLog.txt", true))
            {
                ServiceUtil.WriteStartXml(xml, start, dataPath,logsw);
            }

            // The thread starts only after the startinfo is saved, because DoCount loads its own
            // copy from disk and would otherwise lack it.
            _countThread = new Thread(new ThreadStart(DoCount));
            _countThread.Start();     
        }

        /// <summary>
        /// Stops the polling thread, completes the connection it recorded if the link is still up,
        /// then closes the day's startinfo. This works on a freshly loaded document, so the thread's
        /// copy is not saved over it.
        /// </summary>
        protected override void OnStop()
        {
            lock (tick)
            {
                // Aborting while holding tick means the abort cannot land in the middle of a
                // tick's write. Join then waits for the thread to end before the file is read.
                _countThread.Abort();
            }
            _countThread.Join();
            XmlDocument xml;

            // Reloading from disk picks up every item the thread saved.
            if (File.Exists(dataPath))
            {
                xml = new XmlDocument();
                xml.Load(dataPath);
            }
            else
            {
                xml = XmlHelper.CreateXml("JaldaRel");
                xml.Save(dataPath);
            }
            //if net is connect
            if (ServiceUtil.IsNetLinked() && inTime != new DateTime())
            {
                // Reached only when the link is still up and the thread left a connection open, so
                // today's last item gets its final out and length.
                using (StreamWriter logsw = new StreamWriter("c:\\windows\\system32\\GALRILIAServiceLog.txt", true))
                {
                    //write end log
                    //record current dateTime
                    DateTime outTime = DateTime.Now;
                    //write out xml
                    ServiceUtil.ChangeNetXml(xml, outTime, (int)(outTime - inTime).TotalSeconds, dataPath, logsw);
                }
               
            }
            // Appends end and sum to today's last startinfo, with sum being the whole seconds
            // since start.
            ServiceUtil.WriteEndXml(xml,start, DateTime.Now, dataPath);
        }
        protected override void OnShutdown()
        {
            // On system shutdown only the startinfo is closed; the polling thread is not stopped,
            // and an open item keeps its last saved out and sum.
            XmlDocument xml;
            if (File.Exists(dataPath))
            {
                xml = new XmlDocument();
                xml.Load(dataPath);
            }
            else
            {
                xml = XmlHelper.CreateXml("JaldaRel");
                xml.Save(dataPath);
            }

            ServiceUtil.WriteEndXml(xml,start, System.DateTime.Now, dataPath);

            base.OnShutdown();
        }
        
        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
