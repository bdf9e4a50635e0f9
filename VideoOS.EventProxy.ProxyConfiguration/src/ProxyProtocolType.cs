using System;

namespace VideoOS.EventProxy.ProxyConfiguration
{
    /// <summary>
    /// Defines the Type of Event Proxy Event Protocol
    /// </summary>
    public enum ProxyProtocolType
    {
        /// <summary>
        /// Not defined, this should never happen. Here for safety
        /// </summary>
        None,
        /// <summary>
        /// Events delegated as UDP text messages
        /// </summary>
        Udp,
        /// <summary>
        /// Events delegated as text messages over TCP connection
        /// </summary>
        Tcp
    }
}
