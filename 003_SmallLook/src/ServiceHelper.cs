using System;
using System.Xml;
using System.Net.Sockets;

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
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.Connect("www.baidu.com", 80);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


    }
}
