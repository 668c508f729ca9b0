/*
 * Installer that, when run by the installer tool, registers the program as a Windows service that
 * starts automatically under the LocalSystem account. RunInstaller(true) lets the tool find the
 * class, and InitializeComponent adds the process installer and the service installer to
 * Installers.
 */
using System.ComponentModel;
using System.Configuration.Install;

namespace PoINT.CommSvc
{
    [RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ProjectInstaller()
        {
            // This call is required by the Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer container, if one exists, only on explicit disposal.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Installer initialization
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();

            // serviceProcessInstaller1
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;

            // serviceInstaller1
            this.serviceInstaller1.DisplayName = "PoINT Communication Server";
            this.serviceInstaller1.ServiceName = "Publisher Communication Server";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;

            // ProjectInstaller
            this.Installers.AddRange(new System.Configuration.Install.Installer[] { this.serviceProcessInstaller1,
                                                                                        this.serviceInstaller1});
        }

        #endregion
    }
}
