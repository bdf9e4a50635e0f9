using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Analytics.EventMappingTool.Properties;

namespace VideoOS.Analytics.Config
{
    /// <summary>
    /// Static-only helper; each call opens its own ServiceController and closes it before
    /// returning.
    /// </summary>
    public class ServiceControl
    {
        /// <summary>
        /// Number of one-second polls, so 20 lets GetServiceStatus wait about 20 seconds.
        /// </summary>
        private static readonly int _defaultWaitForStatus = 20;

        /// <summary>
        /// Private so the class is never instantiated; all members are static.
        /// </summary>
        private ServiceControl()
        {
        }

        /// <summary>
        /// Gets the specified service status.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="maxTime">The max time.</param>
        public static ServiceStatus GetServiceStatus(string serviceName, int maxTime)
        {
            ServiceStatus status = ServiceStatus.Error;
            ServiceController sc = null;

            try
            {
                sc = new ServiceController(serviceName);

                // Pending states keep the loop polling. If maxTime is zero or negative, the loop
                // never runs and Error is returned.
                for (int i = 0; i < maxTime; i++)
                {
                    // Status is cached by the controller, so it is refreshed on every poll.
                    sc.Refresh();
                    ServiceControllerStatus st = sc.Status;

                    if (st == ServiceControllerStatus.Stopped)
                    {
                        status = ServiceStatus.Stopped;
                        break;
                    }
                    else if (st == ServiceControllerStatus.Running)
                    {
                        status = ServiceStatus.Running;
                        break;
                    }

                    Thread.Sleep(1000);
                }
            }
            catch (System.Exception ee)
            {
                Trace.WriteLine(ee.ToString());
                status = ServiceStatus.Error;
            }
            finally
            {
                if (sc != null)
                    sc.Close();
            }

            return status;
        }

        /// <summary>
        /// Gets the specified service status.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        public static ServiceStatus GetServiceStatus(string serviceName)
        {
            return GetServiceStatus(serviceName, _defaultWaitForStatus);
        }

        /// <summary>
        /// Starts the specified service.
        /// </summary>
        /// <param name="serviceName">Name of the service to start</param>
        /// <returns>Returns the service status</returns>
        public static ServiceStatus StartService(string serviceName)
        {
            ServiceController sc = null;
            // A status of Error still leads to a start attempt, since only Running skips it.
            ServiceStatus status = GetServiceStatus(serviceName);
            if (status != ServiceStatus.Running)
            {
                try
                {
                    sc = new ServiceController(serviceName);
                    sc.Start();
                    // If the service is not running within 5 seconds this throws, and the catch
                    // below reports it as a failed start.
                    sc.WaitForStatus(ServiceControllerStatus.Running, new System.TimeSpan(0, 0, 5));

                    // Closed and nulled so the finally block does not close it a second time.
                    sc.Close();
                    sc = null;

                    // Fresh query through a new controller; this can poll for up to 20 more
                    // seconds.
                    status = GetServiceStatus(serviceName);
                    if (status != ServiceStatus.Running)
                    {
                        MessageBox.Show(Resources.FailedToStartService + " " + serviceName, Resources.ServiceDlgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                catch (System.Exception e)
                {
                    // A message box is shown here and the method returns Error.
                    MessageBox.Show(Resources.FailedToStartService + " " + serviceName + "\n\n" + e.Message, Resources.ServiceDlgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    status = ServiceStatus.Error;
                }
                finally
                {
                    if (sc != null)
                        sc.Close();
                }
            }
            return status;
        }

        /// <summary>
        /// Stops the specified service.
        /// </summary>
        /// <param name="serviceName">Name of the service to stop</param>
        /// <returns>Returns the service status</returns>
        public static ServiceStatus StopService(string serviceName)
        {
            ServiceController sc = null;
            ServiceStatus status = GetServiceStatus(serviceName);
            if (status != ServiceStatus.Stopped)
            {
                try
                {
                    sc = new ServiceController(serviceName);
                    sc.Stop();
                    // Stops get 20 seconds, unlike the 5 seconds allowed for starts; a timeout
                    // throws and is reported below.
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, new System.TimeSpan(0, 0, 20));

                    sc.Close();
                    sc = null;

                    Thread.Sleep(100);

                    status = GetServiceStatus(serviceName);
                    if (status != ServiceStatus.Stopped)
                    {
                        MessageBox.Show(Resources.FailedToStopService + " " + serviceName, Resources.ServiceDlgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                catch (System.Exception e)
                {
                    MessageBox.Show(Resources.FailedToStopService + " " + serviceName + "\n\n" + e.Message, Resources.ServiceDlgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    status = ServiceStatus.Error;
                }
                finally
                {
                    if (sc != null)
                        sc.Close();
                }
            }
            return status;
        }

        /// <summary>
        /// Restarts the specified service.
        /// </summary>
        /// <param name="serviceName">Name of the service to restart</param>
        /// <returns>True if service was stopped and started</returns>
        public static bool RestartService(string serviceName)
        {
            // The stop result is not checked; the return value reflects only whether the start
            // ended in Running.
            StopService(serviceName);
            ServiceStatus retVal = StartService(serviceName);

            return retVal == ServiceStatus.Running;
        }

        /// <summary>
        /// Check if service exists in the list
        /// </summary>
        /// <param name="name">service name or display name</param>
        public static bool ServiceExists(string name)
        {
            bool retVal = false;
            ServiceController[] scs;

            scs = ServiceController.GetServices();
            // Upper-casing both sides makes the match case-insensitive against either the service
            // name or the display name. A null name throws here.
            name = name.ToUpper();

            for (int i = 0; i < scs.Length; i++)
            {
                ServiceController sc = scs[i];
                string sn = sc.ServiceName.ToUpper();
                string sd = sc.DisplayName.ToUpper();

                if (sn == name || sd == name)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        #region WaitForService

        /// <summary>
        /// Waits for service
        /// </summary>
        /// <param name="name">Name of the service</param>
        /// <param name="status">Status to wait for, valid values are Stopped or Running</param>
        /// <param name="timeOut">Time to wait in seconds, 0 is for infinite</param>
        public static bool WaitForService(string name, ServiceStatus status, int timeOut)
        {
            bool bRet = true;

            try
            {
                ServiceControllerStatus whatToWaitFor;

                switch (status)
                {
                    case ServiceStatus.Running:
                        whatToWaitFor = ServiceControllerStatus.Running;
                        break;
                    case ServiceStatus.Stopped:
                        whatToWaitFor = ServiceControllerStatus.Stopped;
                        break;
                    default:
                        // Caught by the outer handler, so callers get false rather than an
                        // exception.
                        throw new System.ArgumentException("Only \'Stopped\' and \'Running\' are valid arguments", "status");
                }

                ServiceController sc = new ServiceController(name);
                try
                {
                    // Any value of zero or below waits with no limit.
                    if (timeOut <= 0)
                    {
                        sc.WaitForStatus(whatToWaitFor);
                    }
                    else
                    {
                        // Seconds to ticks, so 30 becomes 300,000,000. TicksPerSecond is a long, so
                        // the product does not overflow as an int would above 214 seconds.
                        System.TimeSpan t = new System.TimeSpan(timeOut * System.TimeSpan.TicksPerSecond);
                        sc.WaitForStatus(whatToWaitFor, t);
                    }
                }
                catch (System.Exception)
                {
                    bRet = false;
                }
                finally
                {
                    sc.Close();
                }
            }
            catch (System.Exception)
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Waits for service to run
        /// </summary>
        public static bool WaitForServiceToRun(string name)
        {
            // A timeout of 0 blocks with no limit until the service runs.
            return WaitForService(name, ServiceStatus.Running, 0);
        }

        /// <summary>
        /// Waits for service to stop
        /// </summary>
        public static bool WaitForServiceToStop(string name)
        {
            // A timeout of 0 blocks with no limit until the service stops.
            return WaitForService(name, ServiceStatus.Stopped, 0);
        }

        #endregion
    }
}
