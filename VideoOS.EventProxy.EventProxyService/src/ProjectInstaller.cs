/*
 * Registers the Windows service with the installer framework. InitializeComponent builds a process
 * installer that runs the service under LocalSystem and a service installer set to start
 * automatically, and Init then replaces its name, display name and description with the shared
 * definitions. After installation, the AfterInstall handler starts the service by that name
 * through a ServiceController and logs any failure instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using VideoOS.EventProxy.Common;

namespace VideoOS.EventProxy.EventProxyService
{
    /// <summary>
    /// Installer for Event Proxy
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        #region private fields
        private IContainer components;
        private ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstaller serviceInstaller1;
        #endregion

        /// <summary>
        /// Init variables
        /// </summary>
        private void Init()
        {
            // Set up installed service name, displayname, descriptions
            serviceInstaller1.ServiceName = EventProxydefinitions.EventProxyServiceName;
            serviceInstaller1.DisplayName = EventProxydefinitions.EventProxyServiceDisplayName;
            serviceInstaller1.Description = EventProxydefinitions.EventProxyServiceDescription;
        }

        #region Constructor and event handlers

        /// <summary>
        /// Constructor
        /// </summary>
        public ProjectInstaller() 
        { 
            InitializeComponent();
            // Must follow InitializeComponent, which creates serviceInstaller1 and assigns the
            // designer's fixed names that Init overwrites.
            Init();
        }

        private void StartService()
        {
            try
            {
                // Looks the service up by the same name Init gave serviceInstaller1, so the two
                // must stay in step.
                using (ServiceController controller = new ServiceController(EventProxydefinitions.EventProxyServiceName))
                {
                    controller.Start();
                }
            }
            catch (Exception ex)
            {
                // A start failure is logged and swallowed, so it does not propagate out of
                // AfterInstall.
                EventProxyLogger.LogException("StartService", ex);
            }
        }

        private void ProjectInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
            StartService();
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.DisplayName = "Event Proxy Service";
            this.serviceInstaller1.ServiceName = "EventProxyService";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // Installers
            // 
            Installers.AddRange(new Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});

            AfterInstall += new InstallEventHandler(ProjectInstaller_AfterInstall);
        }
        #endregion
    }	// end class
}	// end namespace
