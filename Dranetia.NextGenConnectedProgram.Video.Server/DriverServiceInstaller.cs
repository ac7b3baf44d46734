using System.Configuration.Install;
using System.ComponentModel;
using System.ServiceProcess;

namespace Dranetia.NextGenConnectedProgram.Video.Server
{
    /// <summary>
    /// Installs the service to start automatically under LocalSystem.
    /// </summary>
    [RunInstaller(true)]
    public class DriverServiceInstaller : Installer
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.ServiceProcess.ServiceInstaller serviceInstaller;
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceInstaller = new System.ServiceProcess.ServiceInstaller();
            this.serviceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            // 
            // serviceInstaller
            // 
            this.serviceInstaller.Description = "Windows Service for Dranetia VideoXpert Video Driver";
            this.serviceInstaller.DisplayName = "Dranetia Vx CCURE Integration";
            this.serviceInstaller.ServiceName = "Dranetia Vx CCURE Integration";
            this.serviceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // serviceProcessInstaller
            // 
            this.serviceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller.Password = null;
            this.serviceProcessInstaller.Username = null;
            // 
            // DriverServiceInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceInstaller,
            this.serviceProcessInstaller});
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The dependency is set only on machines where the host service already exists when the
        /// installer object is built; elsewhere the service installs with no dependency.
        /// </summary>
        public DriverServiceInstaller()
        {
            // Call required designer method.
            InitializeComponent();

            // Override the dependency on Cf Server if it is installed on the machine
            string[] dependentServices = new string[1];
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController service in services)
            {
                if (service.ServiceName == "CrossFireServerComponentFramework")
                {
                    dependentServices[0] = service.ServiceName;
                    break;
                }
            }

            // The single array slot stays null when the service is not found, so
            // ServicesDependedOn is left unchanged.
            if (dependentServices[0] != null)
            {
                serviceInstaller.ServicesDependedOn = dependentServices;
            }
        }
        
        #endregion
    }
}
