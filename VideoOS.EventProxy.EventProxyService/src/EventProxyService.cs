using System;
using System.Configuration.Install;
using System.ServiceProcess;
using System.ComponentModel;
using VideoOS.EventProxy.Common;
using VideoOS.EventProxy.EventFilter;

namespace VideoOS.EventProxy.EventProxyService
{
	/// <summary>
	/// Service part of Event Proxy
	/// </summary>
	public class EventProxyService : ServiceBase
	{
        private ProxyWorker _worker;	// main worker
        private IContainer components;

        /// <summary>
        /// Created lazily on first access, so only OnStart creates the worker; OnStop reads the
        /// field directly so a stop without a prior start does not create one.
        /// </summary>
        private ProxyWorker Worker
        {
            get
            {
                if (_worker == null)
                    _worker = new ProxyWorker();
                return _worker;
            }
        }

        /// <summary>
        /// Init to set values that need to be "persistent"
        /// </summary>
        private void Init()
        {
            // Controls shown in IDE can not be shared between multiple instances
            ServiceName = EventProxydefinitions.EventProxyServiceName;
        }

        // Setup and start

        /// <summary>
        /// This method is called when the Service is started
        /// </summary>
        /// <param name="args">Arguments specified when starting the service</param>
        protected override void OnStart(string[] args)
        {
            // Under the service control manager, an exception here propagates to ServiceBase; only
            // the stand-alone Start wraps it.
            Worker.Start();
        }

        /// <summary>
        /// This method is called when the Service is stopped
        /// </summary>
        protected override void OnStop()
        {
            // Stop workers:
            if (_worker != null) 
                _worker.Stop();
        }

        /// <summary>
        /// Start service, called from RunStandAlone
        /// </summary>
        internal void Start()
        {   // Only during debug, call OnStart() in the same way as from the Service
            // In stand-alone mode a failed start is only logged, so the console still waits for
            // Ctrl-C before ending.
            try
            {
                // No arguments are passed in stand-alone mode; OnStart does not read them.
                OnStart(null);
            }
            catch (Exception ex)
            {
                EventProxyLogger.LogException("Failed to start ProxyWorker", ex);
            }
        }

        /// <summary>
        /// Stop service, called from ConsoleHandler when debug ends
        /// </summary>
        internal void StopWorker()
        {
            OnStop();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public EventProxyService() 
        { 
            InitializeComponent();
            // Must follow InitializeComponent so the shared name replaces the designer's literal
            // "EventProxyService".
            Init();
        }	// When created

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Components are released only on an explicit Dispose, not from a finalizer.
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "EventProxyService";
        } 
        #endregion
    }	// end class
}	// end namespace
