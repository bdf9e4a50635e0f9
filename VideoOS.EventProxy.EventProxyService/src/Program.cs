using System;
using System.ServiceProcess;
using System.Threading;
using VideoOS.EventProxy.Common;
using VideoOS.EventProxy.EventFilter;

namespace VideoOS.EventProxy.EventProxyService
{
    /// <summary>
    /// Start-up class for EventProxyService.  Use RunAsService or RunStandAlone.
    /// </summary>
    static class Program
    {
        // Stand-alone part only used when doing a DEBUG
        private static EventProxyService _service;
        /// <summary>
        /// Released by ConsoleHandler so the main thread blocked in RunStandAlone can return.
        /// </summary>
        private static ManualResetEvent _stopEvent;
        
        /// <summary>
        /// Handler for stopping service when debugging (by pressing CTRL-BREAK/CTRL-C in console window).
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="args">Cancelled, so the process goes on to the end of Main</param>
        private static void ConsoleHandler(object sender, ConsoleCancelEventArgs args)
        {
            args.Cancel = true;
            // The handler runs on a different thread than Main, and may fire more than once;
            // clearing _service makes later presses do nothing.
            if (_service != null)
            {
                // The worker is stopped before the wait is released, so Main does not reach logger
                // shutdown while the worker still runs.
                _service.StopWorker();
                _service = null;
                if (_stopEvent != null)
                    _stopEvent.Set();
            }
        }

        /// <summary>
        /// Run the proxy stand-alone in the console (debug mode)
        /// </summary>
        private static void RunStandAlone()
        {	
            // Create the service (our own object)
            _service = new EventProxyService();

            // Register a control-c/break-handler to handle stop
            Console.CancelKeyPress += ConsoleHandler;   
            // Manual-reset and initially unsignalled, so WaitOne blocks until the handler sets it,
            // and stays open after one Set.
            _stopEvent = new ManualResetEvent(false);

            _service.Start();
            // Blocks the main thread; the worker does its work from Start and is not driven from
            // here.
            _stopEvent.WaitOne();
        }

        /// <summary>
        /// Run the proxy as a regular Service
        /// </summary>
        private static void RunAsService()
        {
            // When running as a windows service, adjust our directory
            // so that we are in the same directory as our assemblies
            SetCurrentDirectory();

            // The current directory was moved first because a service started by the service
            // control manager otherwise has the system directory as its current directory, so
            // relative paths would resolve there.
            ServiceBase[] ServicesToRun = new ServiceBase[] {
                new EventProxyService() 
            };
            // Blocks until the service stops; Main's closing log lines run only after that.
            ServiceBase.Run(ServicesToRun);
        }

        /// <summary>
        /// Check call parameters, if "DEBUG" exists, return true
        /// </summary>
        /// <param name="args">Parameters to main(args)</param>
        /// <returns>True if debug/stand-alone mode should be used</returns>
        private static bool IsDebug(string[] args)
        {
            // Only an exact, case-insensitive "/debug" or "-debug" selects stand-alone mode;
            // "debug", "--debug" or no arguments return false, e.g. { "/DEBUG" } gives true.
            bool debug = false;
            string debugWord = "debug";
            string slashDebug = "/" + debugWord;    // /debug
            string dashDebug = "-" + debugWord;     // -debug
            foreach (string arg in args)
                if (String.Compare(arg, slashDebug, true) == 0 || String.Compare(arg, dashDebug, true) == 0)
                {   // Found one of the arguments
                    debug = true;
                    break;
                }
            return debug;
        }

        /// <summary>
        /// Need to map "current directory" to directory which contains our assemblies
        /// </summary>
        private static void SetCurrentDirectory()
        {
            // Get our location
            string appFolder = System.IO.Path.GetDirectoryName(
                System.Reflection.Assembly.GetExecutingAssembly().Location);
            // Assign this directory as the current directory
            Environment.CurrentDirectory = appFolder;
        }

        // Main - program start

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            EventProxyLogger.LogInfo("*** Event Proxy 1.0 started ***");
            EventProxyLogger.LogDebug("main() started");
            if (IsDebug(args))
            {   // Start service in DEBUG/stand-alone mode
                EventProxyLogger.LogDebug("Running DEBUG");
                Console.WriteLine("Call RunStandAlone()");
                EventProxyLogger.LogDebug("Call RunStandAlone()");
                Console.WriteLine();
                Console.WriteLine("Press CTRL-C / CTRL-Break to stop");
                RunStandAlone();
                Console.WriteLine();
                Console.WriteLine("RunStandAlone() ended");
                EventProxyLogger.LogDebug("RunStandAlone() ended");
            }
            else
            {   // Start service in normal/as-a-windows-service mode
                EventProxyLogger.LogDebug("Call RunAsService()");

                RunAsService();
            }
            EventProxyLogger.LogDebug("Service main function exits");
            // Called last so the exit message above is written before the loggers close.
            EventProxyLogger.CloseAllLoggers();
        }
    }   // End of class Program
}	// End of namespace EventProxyService
