namespace VideoOS.Analytics.Config
{
    /// <summary>
    /// Status of a service as ServiceControl reports it.
    /// </summary>
    public enum ServiceStatus
    {
        /// <summary>
        /// The status could not be read, or the service did not reach the status asked for
        /// </summary>
        Error,
        Stopped,
        Running
    }
}
