/*
 * Entry point that hands a single GALRILIANetTimeCount instance to the Windows service control
 * manager through ServiceBase.Run.
 */
using System.ServiceProcess;

namespace JaldaRel
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]{new GALRILIANetTimeCount()};
            ServiceBase.Run(ServicesToRun);
        }
    }
}
