using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace VideoOS.EventProxy.ProxyConfiguration
{
    /// <summary>
    /// State variable for rules. State variables are maintained asynchronously. They can get set and reset by ActionEvents (i.e. InputEvents)
    /// Their value can be used in rule conditions
    /// </summary>
    public class RuleState : IRuleElement
    {
        internal const string _ruleStatesTag = "rulestates";
        internal const string _ruleStateTag = "rulestate";
        internal const string _idTag = "id";
        private const string _setterIdTag = "setterid";
        private const string _resetterIdTag = "resetterid";
        private const string _initialStateTag = "initialstate";

        private const string _namePrefix = "State.";

        private string _id = "";
        private string _setterId = "";
        private string _resetterId = "";
        private string _setterText = null;
        private string _resetterText = null;
        private bool _isSet;
        private bool _initialState;

        /// <summary>
        /// The Id of this state, unique in the system
        /// </summary>
        public string Id { get { return _id;  } set { _id = value; } }

        /// <summary>
        /// The Id with the state prefix added. This is what is returned to the state lookup interface
        /// </summary>
        public string PrefixedId { get { return AddNamePrefix(_id); } }

        /// <summary>
        /// The event Id of the event that will cause this state to be set
        /// <seealso cref="ProxyConfiguration.InputEventsList"/>
        /// <seealso cref="ProxyConfiguration.InputSourceList"/>
        /// </summary>
        public string SetterId { get { return _setterId; } set { _setterId = value; } }

        /// <summary>
        /// Read-only, name of the setter event
        /// </summary>
        public string SetterText
        {
            get
            {
                // The name is looked up only once and then cached. While the setter event is not
                // found, the result stays null and the lookup runs again on every read. Changing
                // SetterId afterwards does not clear a cached name.
                if (_setterText == null)
                {
                    ConfiguredEvent evt = ProxyConfig.Instance.InputEventsList.FindById(_setterId);
                    if (evt != null)
                        _setterText = evt.Text;
                }
                return _setterText;
            }
        }
        /// <summary>
        /// The event Id of the event that will cause this state to be reset
        /// <seealso cref="ProxyConfiguration.InputEventsList"/>
        /// <seealso cref="ProxyConfiguration.InputSourceList"/>
        /// </summary>
        public string ResetterId { get { return _resetterId; } set { _resetterId = value; } }
        /// <summary>
        /// Read-only, name of the Resetter event
        /// </summary>
        public string ResetterText
        {
            get
            {
                // This follows the same caching rule as SetterText. A cached name stays even after
                // ResetterId changes, and while no event is found each read looks it up again.
                if (_resetterText == null)
                {
                    ConfiguredEvent evt = ProxyConfig.Instance.InputEventsList.FindById(_resetterId);
                    if (evt != null)
                        _resetterText = evt.Text;
                }
                return _resetterText;
            }
        }

        /// <summary>
        /// Current value of the state. Initial value will be same as InitialState. After that value is set by setter and resetter events.
        /// </summary>
        public bool IsSet { get { return _isSet; } set { _isSet = value; } }
        /// <summary>
        /// True or False, the initial value of the state prior to seeing and setter and or resetter events.
        /// </summary>
        public bool InitialState { get { return _initialState; } set { _initialState = value; } }

        internal void FromXml(XmlNode stateNode)
        {
            // Each of the four child elements is required, and a missing one throws naming the
            // field. Fields read before the missing element have already been overwritten.
            XmlNode node = stateNode.SelectSingleNode(_idTag);
            if (node == null)
                throw new ArgumentNullException("RuleState.id");
            _id = node.InnerText;
            node = stateNode.SelectSingleNode(_setterIdTag);
            if (node == null)
                throw new ArgumentNullException("RuleState.setterid");
            _setterId = node.InnerText;
            node = stateNode.SelectSingleNode(_resetterIdTag);
            if (node == null)
                throw new ArgumentNullException("RuleState.resetterid");
            _resetterId = node.InnerText;
            node = stateNode.SelectSingleNode(_initialStateTag);
            if (node == null)
                throw new ArgumentNullException("RuleState.initialstate");
            // Only the exact text "1" counts as true; "true", " 1" or any other text loads as
            // false. Both the starting value and the live value are taken from it, so a reload
            // also resets the current state.
            _initialState = _isSet = (node.InnerText == "1");
        }

        internal void ToXml(XmlNode parent)
        {
            XmlDocument doc = parent.OwnerDocument;
            // The element names here must match the names FromXml reads, so that a saved state
            // loads back. The current IsSet value is not written; only the initial state is
            // persisted.
            XmlNode node = doc.CreateElement(_ruleStateTag);
            parent.AppendChild(node);
            XmlElement element = doc.CreateElement(_idTag);
            element.InnerText = _id;
            node.AppendChild(element);
            element = doc.CreateElement(_setterIdTag);
            element.InnerText = _setterId;
            node.AppendChild(element);
            element = doc.CreateElement(_resetterIdTag);
            element.InnerText = _resetterId;
            node.AppendChild(element);
            element = doc.CreateElement(_initialStateTag);
            // This is written as "1" or "0" to match the exact "1" test in FromXml.
            element.InnerText = _initialState?"1":"0";
            node.AppendChild(element);
        }

        /// <summary>
        /// True if the state is set by this event
        /// </summary>
        /// <param name="eventId">Event identity</param>
        /// <returns></returns>
        public bool SetByEvent(string eventId)
        {
            // An ordinal string comparison. When the setter id is empty, an event with an empty id
            // will also match.
            return (_setterId == eventId);
        }

        /// <summary>
        /// True if the state is reset by this event
        /// </summary>
        /// <param name="eventId">Event identity</param>
        /// <returns></returns>
        public bool ResetByEvent(string eventId)
        {
            // When a state's setter and resetter ids are the same, one event matches both. The
            // caller decides which one wins.
            return (_resetterId == eventId);
        }
        /// <summary>
        /// Add a prefix to the state name that uniquely identifies it as a state (rather than an event identifier, etc)
        /// </summary>
        /// <param name="name">Name of the state as given by the State Definitions page</param>
        /// <returns>Unique name in lookup</returns>
        public static string AddNamePrefix(string name)
        {
            // The prefix test ignores case, so "state.Door" is returned unchanged and does not
            // become "State.state.Door". Passing an already prefixed name is therefore harmless,
            // and the call is idempotent. A null name throws.
            if (!name.StartsWith(_namePrefix, true, CultureInfo.InvariantCulture))
                name = _namePrefix + name;
            return name;
        }
        /// <summary>
        /// Remove the prefix, provides a clean name for the User Interface
        /// </summary>
        /// <param name="name">Lookup name got as a parameter for a lookup</param>
        /// <returns>Name of the associated state</returns>
        public static string RemoveNamePrefix(string name)
        {
            // Only one leading prefix is removed, in any letter case: "State.State.X" becomes
            // "State.X". A name without the prefix is returned as it is.
            if (name.StartsWith(_namePrefix, true, CultureInfo.InvariantCulture))
                name = name.Substring(_namePrefix.Length);
            return name;
        }

        /// <summary>
        /// Check if a state has the state prefix (as it does when returned from a lookup at least)
        /// </summary>
        /// <param name="name">Name of a lookup</param>
        /// <returns>True if has prefix</returns>
        public static bool IsStatePrefixed(string name)
        {
            return name.StartsWith(_namePrefix, true, CultureInfo.InvariantCulture);
        }

        // Constructed from Configuration definitions page
        /// <summary>
        /// Constructor used when building the State configuration
        /// </summary>
        /// <param name="id">Configuration assigned state identity</param>
        /// <param name="setterId">Event id of the Event that sets the state</param>
        /// <param name="resetterId">Event id of the Event that resets the state</param>
        /// <param name="initialState">Initial value of the state in the system</param>
        public RuleState(string id, string setterId, string resetterId, bool initialState)
        {
            _id = id;
            _setterId = setterId;
            _resetterId = resetterId;
            _initialState = initialState;
            // The state starts out equal to its initial value until a setter or resetter event
            // arrives.
            _isSet = initialState;
        }
        // Constructed from persisted state
        /// <summary>
        /// Constructor for use when building from persisted configuration
        /// </summary>
        /// <param name="stateNode">Xml node defining the state</param>
        public RuleState(XmlNode stateNode)
        {
            FromXml(stateNode);
        }
    }

    /// <summary>
    /// List of RuleStates
    /// </summary>
    public class RuleStateList : List<RuleState>
    {
        /// <summary>
        /// Load from Xml
        /// </summary>
        /// <param name="root">Top-level rule state tag node</param>
        internal void FromXml(XmlNode root)
        {
            // Any failure is logged and swallowed. States read before the failing node stay in the
            // list, and the rest are skipped, so a bad node gives a partial list rather than an
            // error to the caller.
            try
            {
                XmlNodeList nodes = root.SelectNodes(RuleState._ruleStateTag);
                if (nodes != null)
                {
                    RuleState state;
                    foreach (XmlNode node in nodes)
                    {
                        state = new RuleState(node);
                        Add(state);
                    }
                }
            }
            catch (Exception ex)
            {
                VideoOS.EventProxy.Common.EventProxyLogger.LogException(ex);
            }
        }

        /// <summary>
        /// Write to Xml 
        /// </summary>
        /// <param name="parent">Xml node to write to</param>
        /// <param name="topTag">Top-level configuration tag</param>
        internal void ToXml(XmlNode parent, string topTag)
        {
            XmlDocument doc = parent.OwnerDocument;
            // The top tag is supplied by the caller. FromXml expects to be handed that element,
            // and it reads its "rulestate" children from it.
            XmlNode node = doc.CreateElement(topTag);
            parent.AppendChild(node);
            foreach (RuleState state in this)
            {
                state.ToXml(node);
            }
        }

        /// <summary>
        /// Find state in list by configured id
        /// </summary>
        /// <param name="id">Id of rule state</param>
        /// <returns></returns>
        public RuleState FindById(string id)
        {
            // This returns the first state whose Id matches exactly, using a case-sensitive
            // ordinal comparison. If no state matches, or the list is empty, it returns null.
            return Find(delegate(RuleState rs) { return (rs.Id == id); } );
        }
        /// <summary>
        /// Find state in list by prefixed Id
        /// </summary>
        /// <param name="prefixedId">Prefixed state Id, as returned by lookup functions</param>
        /// <returns></returns>
        public RuleState FindByPrefixedId(string prefixedId)
        {
            // PrefixedId builds a string for each element on every comparison, and the match is
            // case-sensitive even though the prefix itself is not. So "state.Door" finds nothing
            // when the stored Id is "Door".
            return Find(delegate(RuleState rs) { return (rs.PrefixedId == prefixedId); } );
        }
    }
}
