using System;
using System.Xml;
using System.Net.Sockets;
using System.IO;
using System.ServiceProcess;
using System.Configuration.Install;

namespace SmallLook
{
    public class ServiceHelper
    {
        private static XmlDocument xml;   //定义XML文 

        //XML文档路径 
        private static string appPath = Environment.CurrentDirectory + @"/config.xml";

        /// <summary>
        /// 是否存在网络连接
        /// </summary>
        public static bool IsNetLinked()
        {
            try
            {
                // Any failure to resolve or connect is reported as no network, so this returns
                // false rather than throwing when offline.
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    socket.Connect("www.baidu.com", 80);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 检查服务: true when the JaldaRel service is installed and running. When it is not
        /// installed, JaldaRel.exe from the program's folder is installed and false is returned;
        /// installed but not running gives false as well.
        /// </summary>
        public static bool CheckService()
        {
            foreach (ServiceController sc in ServiceController.GetServices())
            {
                if (sc.ServiceName == "JaldaRel")
                {
                    return sc.Status == ServiceControllerStatus.Running;
                }
            }
            try
            {
                ManagedInstallerClass.InstallHelper(new string[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JaldaRel.exe") });
            }
            catch (Exception)
            {
                // Without the rights to install (or under Mono, which has no installer) the
                // service stays missing; the caller goes on and tries to start it.
            }
            return false;
        }


    }
}
