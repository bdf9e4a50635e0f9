using System;
using System.Xml;
using VideoOS.EventProxy.Common;

namespace VideoOS.EventProxy.ProxyConfiguration
{
    /// <summary>
    /// Top object holding configuration. Implemented as a singleton.
    /// </summary>
    public class ProxyConfig
    {
        private const string _configFileName = "EventProxyConfig.xml";
        private const string _inputEventsTag = "inputevents";
        private const string _outputEventsTag = "outputevents";
        private const string _receiverTag = "receiver";
        private const string _senderTag = "sender";
        private const string _protocoltypeTag = "protocoltype";
        private const string _hostTag = "host";
        private const string _portTag = "port";
        private const string _loggingTag = "logging";
        private const string _inputEventLoggingTag = "inputeventlog";
        private const string _outputEventLoggingTag = "outputeventlog";
        private const string _ruleEngineLoggingTag = "ruleenginelog";
        private const string _stateLoggingTag = "statelog";
        private const string _ruleStateListTag = "rulestates";

        /// <summary>
        /// Empty means the path is resolved on first use by GetConfigPath.
        /// </summary>
        private string _configFullPath = "";                                // full path to config file

        // List of input and output events.
        private ConfiguredEventList _inputEventsList = new ConfiguredEventList();
        private ConfiguredEventList _outputEventsList = new ConfiguredEventList();

        // List of possible rules states. State changes are triggered by input events.
        private RuleStateList _stateList = new RuleStateList();

        // List of rules that trigger output events based on their input events and/or
        // current states.
        private RuleList _rulesList;

        // Control of logging for debug purposes.
        private bool _logInputEvents = true;
        /// <summary>
        /// These are true until Init reads the logging section.
        /// </summary>
        private bool _logOutputEvents = true;
        private bool _logRuleEngineChanges = true;
        private bool _logStateChanges = true;

        private static ProxyConfig _instance;

        /// <summary>
        /// Both constructors assign _instance, so the most recently constructed ProxyConfig is the
        /// one returned here. A new one is created only when none has been constructed yet.
        /// </summary>
        public static ProxyConfig Instance 
        {
            get 
            { 
                if (_instance == null)
                {
                    _instance = new ProxyConfig();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Constructor to start with known path to configuration file.
        /// </summary>
        /// <param name="configFullPath"></param>
        public ProxyConfig(string configFullPath)
        {
            // An empty path defers to the program folder default.
            _configFullPath = configFullPath;

            // set singleton to newly created object
            _instance = this;
        }

        /// <summary>
        /// Constructor, default path os program folder.
        /// </summary>
        public ProxyConfig() : this("")
        {
        }

        #region Configuration document

        /// <summary>
        /// This stays null until ConfigDocument is first read.
        /// </summary>
        private XmlDocument _configDocument;

        private XmlDocument ConfigDocument
        {
            get
            {
                if (_configDocument == null)
                {
                    // The document is loaded lazily on first access, from the path that
                    // GetConfigPath resolves at that moment.
                    LoadConfig();
                }
                return _configDocument;
            }
        }

        // The root of the configuration XML
        private XmlNode ConfigRoot
        {
            get
            {
                // LoadConfig leaves an empty document when the file is missing or unreadable.
                // Giving it a bare root lets section lookups return null instead of failing on a
                // null element.
                if (ConfigDocument.DocumentElement == null)
                {
                    // create an empty document, for now
                    ConfigDocument.LoadXml("<?xml version='1.0' encoding='utf-8'?><root></root>");
                }
                return ConfigDocument.DocumentElement;
            }
        }

        #endregion

        #region Logging configuration (for debugging)

        public bool LogInputEvents
        {
            get { return _logInputEvents; }
            set { _logInputEvents = value; }
        }

        public bool LogOutputEvents
        {
            get { return _logOutputEvents; }
            set { _logOutputEvents = value; }
        }

        public bool LogRuleEngineChanges
        {
            get { return _logRuleEngineChanges; }
            set { _logRuleEngineChanges = value; }
        }

        public bool LogStateChanges
        {
            get { return _logStateChanges; }
            set { _logStateChanges = value; }
        }

        #endregion

        #region Protocol settings for communications

        private ProxyProtocolType _receiverProtocoltype;
        private string _receiverHost;
        private int _receiverPort;

        private ProxyProtocolType _senderProtocoltype;
        private string _senderHost;
        private int _senderPort;

        public ProxyProtocolType ReceiverProtocoltype
        {
            get
            {
                // Zero doubles as "not read yet", so the first get reads the document. Setting
                // zero makes the next get read it again. GetProtocolType throws when the receiver
                // has no protocoltype element.
                if (_receiverProtocoltype == 0)
                {
                    _receiverProtocoltype = GetProtocolType(_receiverTag);
                }
                return _receiverProtocoltype;
            }
            set { _receiverProtocoltype = value; }
        }

        public string ReceiverHost
        {
            get
            {
                // GetHost returns "" rather than null when the element is missing, so the value is
                // cached after the first read.
                if (_receiverHost == null)
                {
                    _receiverHost = GetHost(_receiverTag, false);
                }
                return _receiverHost;
            }
            set { _receiverHost = value; }
        }

        public int ReceiverPort
        {
            get
            {
                // Zero means "not read yet", so a port stored as 0 is read from the document again
                // on every get. GetPort throws when the element is missing or its text is not a
                // valid Int32.
                if (_receiverPort == 0)
                {
                    _receiverPort = GetPort(_receiverTag);
                }
                return _receiverPort;
            }
            set { _receiverPort = value; }
        }

        public ProxyProtocolType SenderProtocoltype
        {
            get
            {
                if (_senderProtocoltype == 0)
                {
                    _senderProtocoltype = GetProtocolType(_senderTag);
                }
                return _senderProtocoltype;
            }
            set { _senderProtocoltype = value; }
        }

        public string SenderHost
        {
            get
            {
                if (_senderHost == null)
                {
                    _senderHost = GetHost(_senderTag, false);
                }
                return _senderHost;
            }
            set { _senderHost = value; }
        }

        public int SenderPort
        {
            get
            {
                if (_senderPort == 0)
                {
                    _senderPort = GetPort(_senderTag);
                }
                return _senderPort;
            }
            set { _senderPort = value; }
        }

        #endregion

        #region General configuration access

        //
        // The Configuration editor needs full access to the configuration, so we
        // need a way to let it get full access.
        //

        /// <summary>
        /// List of input events read as they are added by clients of IN stream.
        /// </summary>
        public ConfiguredEventList InputEventsList
        {
            get { return _inputEventsList; }
        }

        /// <summary>
        /// List of output events that can be read for sending to OUT stream.
        /// </summary>
        public ConfiguredEventList OutputEventsList
        {
            get { return _outputEventsList; }
        }

        /// <summary>
        /// All possibile rules states. States are triggered by input events.
        /// </summary>
        public RuleStateList StatesList
        {
            get { return _stateList; }
        }

        /// <summary>
        /// List of all configured rules.
        /// </summary>
        public RuleList RulesList
        {
            get { return _rulesList; }
        }

        #endregion

        #region Load, store configuration

        /// <summary>
        /// Determines path to configuration file.
        /// </summary>
        /// <returns>full path to configuration file in program folder.</returns>
        private string GetConfigPath()
        {
            // An empty path resolves once to the file name in the executing assembly's folder. The
            // result is then cached for later loads and saves.
            if (String.IsNullOrEmpty(_configFullPath))
            {
                // determine where assembly is
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                string path = assembly.Location;
                // extract folder from path
                path = System.IO.Path.GetDirectoryName(path);

                // add filename to it
                _configFullPath = System.IO.Path.Combine(path, _configFileName);
            }

            return _configFullPath;
        }

        /// <summary>
        /// Load the configuration from file into config document.
        /// </summary>
        private void LoadConfig()
        {
            string configPath = GetConfigPath();
            _configDocument = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // file.
            _configDocument.XmlResolver = null;
            try
            {
                // Any load error is swallowed, including malformed XML. The document then stays
                // empty and ConfigRoot supplies a bare root.
                _configDocument.Load(configPath);
            }
            catch (Exception)
            {
                // file does not exist, ignore
            }
        }

        #endregion

        #region Configuration document access helpers

        /// <summary>
        /// Get a value node nested in two levels.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        private XmlNode GetValueNode(string first, string second)
        {
            // The XPath is relative to the root, for example "receiver/port".
            return ConfigRoot.SelectSingleNode(first + "/" + second);
        }

        /// <summary>
        /// Make sure a config element exists and has specific value.
        /// </summary>
        /// <param name="parent">root of element</param>
        /// <param name="name">node name</param>
        /// <param name="value">new value (or if empty do not change of set)</param>
        /// <returns></returns>
        private XmlNode EnsureNode(XmlNode parent, string name, string value)
        {
            // Only the first child with this name is reused. Duplicate elements beyond it are left
            // untouched.
            XmlNode valueNode = parent.SelectSingleNode(name);
            if (valueNode == null)
            {
                valueNode = ConfigDocument.CreateElement(name);
                parent.AppendChild(valueNode);
            }
            // A null or empty value never overwrites existing text. The element is still created
            // when absent, so writing an empty host leaves either the old host or an empty
            // element.
            if (!String.IsNullOrEmpty(value))
            {
                valueNode.InnerText = value;
            }
            return valueNode;
        }

        /// <summary>
        /// Make sure a top level config element exists.
        /// </summary>
        /// <param name="name">node name</param>
        /// <returns></returns>
        private XmlNode EnsureNode(string name)
        {
            // Passing an empty value means only the section element is ensured, without text.
            return EnsureNode(ConfigRoot, name, "");
        }

        /// <summary>
        /// Get input event logging setting from configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <returns></returns>
        private bool GetInputEventLogging(string which)
        {
            XmlNode node = GetValueNode(which, _inputEventLoggingTag);
            if (node == null)
            {
                return false;
            }
            // Convert.ToBoolean accepts "True" or "False" in any case, which matches what the
            // setters write. Any other text throws FormatException.
            return (Convert.ToBoolean(node.InnerText));
        }

        /// <summary>
        /// Get output event logging setting from configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <returns></returns>
        private bool GetOutputEventLogging(string which)
        {
            XmlNode node = GetValueNode(which, _outputEventLoggingTag);
            if (node == null)
            {
                return false;
            }
            return (Convert.ToBoolean(node.InnerText));
        }

        /// <summary>
        /// Get rule engine logging setting from configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <returns></returns>
        private bool GetRuleEngineLogging(string which)
        {
            XmlNode node = GetValueNode(which, _ruleEngineLoggingTag);
            if (node == null)
            {
                return false;
            }
            return (Convert.ToBoolean(node.InnerText));
        }

        /// <summary>
        /// Get state logging setting from configuration.
        /// </summary>
        /// <param name="which">sectio of config element</param>
        /// <returns></returns>
        private bool GetStateLogging(string which)
        {
            XmlNode node = GetValueNode(which, _stateLoggingTag);
            if (node == null)
            {
                return false;
            }
            return (Convert.ToBoolean(node.InnerText));
        }

        /// <summary>
        /// Set input event logging setting in configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <param name="logIt"></param>
        private void SetInputEventLogging(string which, bool logIt)
        {
            // The logging section and its child element are created when absent. bool.ToString
            // writes "True" or "False".
            EnsureNode(EnsureNode(which), _inputEventLoggingTag, logIt.ToString());
        }

        /// <summary>
        /// Set output event logging setting in configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <param name="logIt"></param>
        private void SetOutputEventLogging(string which, bool logIt)
        {
            EnsureNode(EnsureNode(which), _outputEventLoggingTag, logIt.ToString());
        }

        /// <summary>
        /// Set rule engine logging setting in configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <param name="logIt"></param>
        private void SetRuleEngineLogging(string which, bool logIt)
        {
            EnsureNode(EnsureNode(which), _ruleEngineLoggingTag, logIt.ToString());
        }

        /// <summary>
        /// Set state logging setting in configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <param name="logIt"></param>
        private void SetStateLogging(string which, bool logIt)
        {
            EnsureNode(EnsureNode(which), _stateLoggingTag, logIt.ToString());
        }

        /// <summary>
        /// Get protocol type setting from configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <returns></returns>
        private ProxyProtocolType GetProtocolType(string which)
        {
            XmlNode node = GetValueNode(which, _protocoltypeTag);
            if (node == null)
            {
                throw new ArgumentNullException(which + "." + _protocoltypeTag);
            }
            string val = node.InnerText;
            // Matching ignores case. An unknown name throws ArgumentException, and a missing
            // element throws ArgumentNullException named like "receiver.protocoltype".
            return (ProxyProtocolType)Enum.Parse(typeof(ProxyProtocolType), val, true);
        }

        /// <summary>
        /// Save protocol type setting to configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <param name="type"></param>
        private void SetProtocolType(string which, ProxyProtocolType type)
        {
            EnsureNode(EnsureNode(which), _protocoltypeTag, type.ToString());
        }

        /// <summary>
        /// Get host name setting from configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <param name="mandatory">true if entry does not exist, throw</param>
        /// <returns></returns>
        private string GetHost(string which, bool mandatory)
        {
            XmlNode node = GetValueNode(which, _hostTag);
            if (node == null)
            {
                if (mandatory)
                {
                    throw new ArgumentNullException(which + "." + _hostTag);
                }
                return "";
            }
            return node.InnerText;
        }

        /// <summary>
        /// Save host name setting to configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <param name="host"></param>
        private void SetHost(string which, string host)
        {
            // An empty or null host does not clear text that is already present.
            EnsureNode(EnsureNode(which), _hostTag, host);
        }

        /// <summary>
        /// Get port setting from configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <returns></returns>
        private int GetPort(string which)
        {
            XmlNode node = GetValueNode(which, _portTag);
            if (node == null)
            {
                throw new ArgumentNullException(which + "." + _portTag);
            }
            string val = node.InnerText;
            // Non-numeric text throws FormatException, and values outside the Int32 range throw
            // OverflowException.
            return Int32.Parse(val);
        }

        /// <summary>
        /// Save port setting to configuration.
        /// </summary>
        /// <param name="which">section of config element</param>
        /// <param name="port"></param>
        private void SetPort(string which, int port)
        {
            EnsureNode(EnsureNode(which), _portTag, port.ToString());
        }

        #endregion

        #region Configuration document reading

        // Read the list of rules. Rules call underlying routines to read the
        // actual conditions and results.
        private void ReadRuleList()
        {
            // Each read replaces the rule list. Until Init has run, RulesList returns null.
            _rulesList = new RuleList();
            _rulesList.FromXml(ConfigRoot);
        }

        // Read the list of input and output events.
        private void ReadEventLists()
        {
            // A missing section passes null to FromXml.
            _inputEventsList.FromXml(ConfigRoot.SelectSingleNode(_inputEventsTag));
            _outputEventsList.FromXml(ConfigRoot.SelectSingleNode(_outputEventsTag));
        }

        // Read the states list.
        private void ReadStatesList()
        {
            _stateList.FromXml(ConfigRoot.SelectSingleNode(_ruleStateListTag));
        }

        // Read protocol and logging section of document.
        private void ReadCommProperties()
        {
            // protocol types (e.g. TCP, UDP)
            _receiverProtocoltype = GetProtocolType(_receiverTag);
            // Host is optional and becomes "" when absent. Protocol type and port are mandatory
            // and throw when absent.
            _receiverHost = GetHost(_receiverTag, false);
            _receiverPort = GetPort(_receiverTag);

            _senderProtocoltype = GetProtocolType(_senderTag);
            _senderHost = GetHost(_senderTag, false);
            _senderPort = GetPort(_senderTag);

            // flags for logging, to support debugging without code access
            _logInputEvents = GetInputEventLogging(_loggingTag);
            _logOutputEvents = GetOutputEventLogging(_loggingTag);
            _logRuleEngineChanges = GetRuleEngineLogging(_loggingTag);
            _logStateChanges = GetStateLogging(_loggingTag);
        }

        // Read everything from the document.
        private void FromXml()
        {
            ReadEventLists();
            ReadStatesList();
            ReadRuleList();
            // This runs last, after the events, states and rules have been read. If the receiver
            // or sender section lacks a protocoltype or port, Init throws at this point with those
            // lists already filled.
            ReadCommProperties();
        }

        #endregion

        #region Configuration document saving

        // Write the input and output event lists.
        private void WriteEventLists()
        {
            _inputEventsList.ToXml(ConfigRoot, _inputEventsTag);
            _outputEventsList.ToXml(ConfigRoot, _outputEventsTag);
        }

        // Write the rules.
        private void WriteRuleList()
        {
            _rulesList.ToXml(ConfigRoot);
        }

        // Write the states list.
        private void WriteStateList()
        {
            _stateList.ToXml(ConfigRoot, _ruleStateListTag);
        }

        // Write communication protocol and logging section.
        private void WriteCommProperties()
        {
            SetProtocolType(_receiverTag, _receiverProtocoltype);
            SetHost(_receiverTag, _receiverHost);
            SetPort(_receiverTag, _receiverPort);

            SetProtocolType(_senderTag, _senderProtocoltype);
            SetHost(_senderTag, _senderHost);
            SetPort(_senderTag, _senderPort);

            SetInputEventLogging(_loggingTag, _logInputEvents);
            SetOutputEventLogging(_loggingTag, _logOutputEvents);
            SetRuleEngineLogging(_loggingTag, _logRuleEngineChanges);
            SetStateLogging(_loggingTag, _logStateChanges);
        }
        #endregion

        #region Retrieving states

        /// <summary>
        /// Get all states that reference an event, either set to TRUE or set to FALSE.
        /// </summary>
        /// <param name="eventId"></param>
        /// <returns></returns>
        public RuleStateList GetStatesForEvent(string eventId)
        {
            RuleStateList states = new RuleStateList();
            foreach (RuleState state in _stateList)
            {
                // A state is included whether the event sets it or resets it.
                if ((state.SetByEvent(eventId)) || (state.ResetByEvent(eventId)))
                {
                    states.Add(state);
                }
            }
            return states;
        }

        /// <summary>
        /// Get states that referenced an event and that changed their effective state
        /// based on the given event.
        /// An event can set a state to TRUE or reset a state to FALSE, and in both cases
        /// if the state is to be considered as changed depends on its previous state,
        /// e.g. if a state is already TRUE, setting it to TRUE means no change.
        /// </summary>
        /// <param name="eventId"></param>
        /// <returns></returns>
        public RuleStateList GetChangedStatesForEvent(string eventId)
        {
            RuleStateList states = GetStatesForEvent(eventId);
            // The loop runs backwards so that removing an item never shifts an entry that is still
            // to be visited.
            for (int i = states.Count - 1; i >= 0; i--)
            {
                RuleState state = states[i];

                // remove any state whose set status coincides with the event's
                // set status.
                if (state.IsSet == state.SetByEvent(eventId))
                {
                    states.Remove(state);
                }
            }
            return states;
        }

        /// <summary>
        /// Given an input string (e.g. from ONVIF or VCA), find an input
        /// event item with a matching Match string, and return it.
        /// If not found, return null.
        /// </summary>
        /// <param name="input">input string from system</param>
        /// <returns>
        /// input event configured, or null
        /// </returns>
        public ConfiguredEvent GetEventForInput(string input)
        {
            // Returns null when no configured input event matches.
            return _inputEventsList.FindByText(input);
        }

        /// <summary>
        /// Given an input string (e.g. from ONVIF or VCA), determine all states
        /// referencing its event.
        /// </summary>
        /// <param name="input">input string from system</param>
        /// <returns>list of states, empty if no match</returns>
        public RuleStateList GetStatesForInput(string input)
        {
            RuleStateList result;

            ConfiguredEvent evt = GetEventForInput(input);
            // Input with no matching event yields an empty list, never null.
            if (evt != null)
            {
                result = GetStatesForEvent(evt.Id);
            }
            else
            {
                result = new RuleStateList();
            }
            return result;
        }
        #endregion

        #region Interface

        /// <summary>
        /// Initialize the proxy configuration from Xml file.
        /// </summary>
        public void Init()
        {
            // Reading goes through ConfigRoot, so this also triggers the lazy file load.
            FromXml();
        }

        /// <summary>
        /// Create a Xml string with the current configuration.
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            try
            {
                // The root is emptied first, so the document is rebuilt only from the in-memory
                // lists and fields. Any element in the loaded file that these writers do not
                // produce is dropped here.
                ConfigRoot.RemoveAll();

                WriteEventLists();
                WriteStateList();
                WriteRuleList();
                WriteCommProperties();
                // InnerXml includes the XML declaration of the document.
                return ConfigDocument.InnerXml;
            }
            catch (Exception e)
            {
                // On failure "" is returned, and the document may hold only the sections written
                // before the error.
                EventProxyLogger.LogException(e);
            }
            return "";
        }

        /// <summary>
        /// Save the proxy configuration to Xml file.
        /// </summary>
        /// <param name="path">full file path to configuration file</param>
        public void Save(string path)
        {
            // An empty path falls back to the program folder. The chosen path is also kept for
            // later loads and saves.
            _configFullPath = path;
            path = GetConfigPath();
            // ToXml rebuilds ConfigDocument in place and that document is what gets saved. When
            // ToXml fails it returns "", and the file is left as it was.
            if (ToXml().Length == 0)
            {
                throw new InvalidOperationException("The configuration could not be written; " + path + " was left unchanged.");
            }
            ConfigDocument.Save(path);
        }
        #endregion
    }
}
