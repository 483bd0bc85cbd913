// Stand-in for the Windows service control manager's System.ServiceProcess.ServiceController, for
// Mono, where GetServices and Status throw NotImplementedException. SmallLook and the program
// reference it in place of System.ServiceProcess when not on Windows. It works through
// mono-service: a service named N is installed when N.exe lies in the program's folder; Start runs
// mono-service on it with that folder as working folder and N.lock there as its lock file; the
// service is Running while that lock file names a live process.
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController
    {
        static readonly string folder = AppDomain.CurrentDomain.BaseDirectory;

        public string ServiceName { get; set; }

        string LockFile
        {
            get { return Path.Combine(folder, ServiceName + ".lock"); }
        }

        public ServiceControllerStatus Status
        {
            get
            {
                try
                {
                    Process.GetProcessById(int.Parse(File.ReadAllText(LockFile).Trim()));
                    return ServiceControllerStatus.Running;
                }
                catch (Exception)
                {
                    return ServiceControllerStatus.Stopped;
                }
            }
        }

        public void Start()
        {
            string args = "-d:\"" + folder + "\" -l:\"" + LockFile + "\" \"" + Path.Combine(folder, ServiceName + ".exe") + "\"";
            Process.Start(new ProcessStartInfo("mono-service", args) { UseShellExecute = false }).WaitForExit();
        }

        public static ServiceController[] GetServices()
        {
            return Directory.GetFiles(folder, "*.exe").Select(f => new ServiceController { ServiceName = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }
}
