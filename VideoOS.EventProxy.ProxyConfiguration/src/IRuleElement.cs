using System;

namespace VideoOS.EventProxy.ProxyConfiguration
{
    /// <summary>
    /// Interface implemented by either rule states or rules (input combinations)
    /// </summary>
    public interface IRuleElement
    {
        /// <summary>
        /// Id of rule state or combination rule
        /// </summary>
        string Id { get; }
        /// <summary>
        /// Boolean State of rule state or combination rule
        /// </summary>
        bool IsSet { get; }
    }
}
