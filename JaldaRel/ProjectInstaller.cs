/*
 * Install-time settings that register the service as JaldaRel, start it automatically with Windows
 * and run it under LocalSystem, replacing the name the designer sets.
 */
using System.Configuration.Install;
using System.ServiceProcess;
using System.ComponentModel;

namespace JaldaRel
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();

            serviceInstaller1.ServiceName = "JaldaRel";
            serviceInstaller1.StartType = ServiceStartMode.Automatic;
            serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
            serviceInstaller1.Description = "上网计时小助手服务程序";
            
        }
    }
}
