using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventProxy.Common;
using System.Xml;

namespace VideoOS.EventProxy.ProxyConfiguration
{
	/// <summary>
	/// A rule is a Boolean expresssion over the InputEvents and States of the Proxy.
	/// When enough Input Events have happened to make the rule cause a direct state transtion to true,
	/// the output OutputEvent is emitted.
	/// </summary>
	/// 
	public class Rule
	{
		internal const string _rulesTag = "rules";
		internal const string _ruleTag = "rule";
		internal const string _idTag = "id";
		internal const string _timeoutTag = "timeout";
		internal const string _retriggerTag = "retrigger";
		internal const string _outputEventTag = "outputevent";
		internal const string _inputEventsTag = "inputevents";
        internal const string _logicalExpressionTag = "logical_expression";

        internal const string _textTag = "text";
        internal const string _eventTag = "event";

        private string _id;
		private DateTime _ruleExpirationTime;
		private int _timeOut;
		private bool _retriggerTimer;
		private ConfiguredEvent _outputEvent;
		private RuleInputEventList _inputEvents = new RuleInputEventList();
		private RuleStateList _statesList = new RuleStateList();
		private string _ruleBody;

		public string Id
		{
			get { return _id; }
			set { _id = value; }
		}
		public DateTime RuleExpirationTime
		{
			get { return _ruleExpirationTime; }
			set { _ruleExpirationTime = value; }
		}
		/// <summary>
		/// Timeout in milliseconds. If zero or less, no timeout.
		/// </summary>
		public int TimeOut
		{
			get { return _timeOut; }
			set { _timeOut = value; }
		}
		/// <summary>
		/// True if the rule's expiration timer should be restarted for every input event that contributes to 
		/// transitioning the rule to its active state.
		/// </summary>
		public bool RetriggerTimer
		{
			get { return _retriggerTimer; }
			set { _retriggerTimer = value; }
		}
		/// <summary>
		/// The output event that is emitted when the rule evaluates to true.
		/// </summary>
		public ConfiguredEvent OutputEvent
		{
			get { return _outputEvent; }
			set { _outputEvent = value; }
		}
		/// <summary>
		/// The input events that may contribute to the rule's activation. Any input event that
		/// is not in this list will immediately reset the rule back to its inactive state.
		/// </summary>
		public RuleInputEventList InputEvents
		{
			get { return _inputEvents; }
			set { _inputEvents = value; }
		}
		/// <summary>
		/// The transition rules for the entire State list of the ProxyConfiguration.
		/// </summary>
		public RuleStateList StatesList
		{
			get { return _statesList; }
			set { _statesList = value; }
		}
		/// <summary>
		/// The logical expression that contains references to InputEvents and States via ! & | operators, and their Id values.
		/// </summary>
		public string RuleBody
		{
			get { return _ruleBody; }
			set { _ruleBody = value; }
		}
		/// <summary>
		/// Complement the TimeOut and give the correct lifetime to use for a rule
		/// Time out of 0 means "forever", and in that case, an exceedingly large TimeSpan is returned.
		/// </summary>
		public TimeSpan EffectiveTimeout { get { return Rule.GetEffectiveTimeout(_timeOut); } }
		/// <summary>
		/// The RuleBody symbolized for better UI display.
		/// </summary>
		public string SymbolizedBody { get { return SymbolizeExpression(RuleBody); } }

		public Rule()
		{ }
		public Rule(XmlNode ruleNode)
		{
			FromXml(ruleNode);
			// The set of relevant states and input events can be derived from the rule definition, so
			// setting these lists on the fly: Logically, they should always just be what is
			// necessary for the evaluation of the rule itself. Thus, it is fully deriveable from _ruleBody
			_inputEvents = GetRuleInputEvents();
			_statesList = GetRuleStates();
		}

		internal void FromXml(XmlNode ruleNode)
		{
			XmlNode node = ruleNode.SelectSingleNode(_idTag);
			if (node == null)
			{
				throw new ArgumentNullException("Rule.id");
			}
			_id = node.InnerText;

			node = ruleNode.SelectSingleNode(_timeoutTag);
			if (node == null)
			{
				throw new ArgumentNullException("Rule.timeout");
			}
			_timeOut = Convert.ToInt32(node.InnerText);

			node = ruleNode.SelectSingleNode(_retriggerTag);
			if (node == null)
			{
				throw new ArgumentNullException("Rule.retrigger");
			}
			_retriggerTimer = Convert.ToBoolean(node.InnerText);

			ReadOutputEvent(ruleNode);

            node = ruleNode.SelectSingleNode(_logicalExpressionTag);
            if (node == null)
            {
                throw new ArgumentNullException("Rule.logical_expression");
            }
            _ruleBody = node.InnerText;
            // The loop collapses any run of spaces after "!", so "!  a" becomes "!a". A single
            // Replace would only shorten the run by one space per pass.
            while (_ruleBody.Contains("! "))
            {
                _ruleBody = _ruleBody.Replace("! ", "!");
            }
            

        }

		private void ReadOutputEvent(XmlNode ruleNode)
		{
			XmlNode outputNode = ruleNode.SelectSingleNode(_outputEventTag);
			if (outputNode == null)
			{
				throw new ArgumentNullException("Rule.outputevent");
			}
			XmlNode eventNode = outputNode.SelectSingleNode(_eventTag);
			if (eventNode == null)
			{
				throw new ArgumentNullException("Rule.event");
			}
			ConfiguredEvent newOut = new ConfiguredEvent(eventNode);
			// The output event is taken from the configured output list by id. OutputEventsList must
			// be loaded before rules; an id that is not in it keeps the copy from the rule's XML.
			_outputEvent = ProxyConfig.Instance.OutputEventsList.FindById(newOut.Id) ?? newOut;
		}

		internal void ToXml(XmlNode parent)
		{
			XmlDocument dom = parent.OwnerDocument;
			XmlNode node = dom.CreateElement(_ruleTag);
			parent.AppendChild(node);

			XmlElement element = dom.CreateElement(_idTag);
			element.InnerText = _id.ToString();
			node.AppendChild(element);

			element = dom.CreateElement(_timeoutTag);
			element.InnerText = _timeOut.ToString();
			node.AppendChild(element);

			element = dom.CreateElement(_retriggerTag);
			element.InnerText = _retriggerTimer.ToString();
			node.AppendChild(element);

            element = dom.CreateElement(_outputEventTag);
            node.AppendChild(element);

            _outputEvent.ToXml(element);

			element = dom.CreateElement(_logicalExpressionTag);
			// The body is written as held, and FromXml reads it back unchanged apart from
			// collapsing spaces after "!".
			element.InnerText = _ruleBody;
			node.AppendChild(element);

		}

		static string[] SplitRuleBody(string ruleBody)
		{
			char[] charsToTrim = new char[] { ' ', '!', '|', '&', '(', ')' };
			// Operators, parentheses and spaces act as separators, so only operand ids remain. An
			// id holding one of these characters would be split in two.
			string[] re = ruleBody.Split(charsToTrim, StringSplitOptions.RemoveEmptyEntries);
			List<String> result = new List<string>();
			for (int i = 0; i < re.Length; i++)
			{
				string entry = re[i].Trim();
				if (entry != "")
				{
					result.Add(entry);
				}
			}
			return result.ToArray();
		}
		/// <summary>
		/// Scan the rule body for any InputEvents which occur in the body and have an ID matching the ID of an InputEvent in the configuration.
		/// Add these to a return list. The InputEvent that are added have only the Event set, not the expirationTime.
		/// </summary>
		/// <returns></returns>
		public static RuleInputEventList GetRuleInputEvents(string ruleBody)
		{
			string[] res = SplitRuleBody(ruleBody);
			RuleInputEventList reIn = new RuleInputEventList();
			foreach (string str in res)
			{
				// A token matching no configured input id is skipped. A token used twice in the
				// body adds the event twice.
				ConfiguredEvent nameMatch = ProxyConfig.Instance.InputEventsList.FindById(str);
				if (nameMatch != null)
				{
					RuleInputEvent iEvent = new RuleInputEvent();
					iEvent.Event = nameMatch;
					reIn.Add(iEvent);
				}
			}
			return reIn;
		}
		/// <summary>
		/// Scan the rule body for any States that occur in the body and have an ID matching the ID of a state in the configured State list.
		/// Add these to a return list. The States returned are references, not copies.
		/// </summary>
		public static RuleStateList GetRuleStates(string ruleBody)
		{
			string[] res = SplitRuleBody(ruleBody);
			RuleStateList reState = new RuleStateList();
			foreach (string str in res)
			{
				// Only prefixed tokens are looked up as states. The prefix is stripped before
				// matching the configured state id.
				if (RuleState.IsStatePrefixed(str))
				{
					string unPrefixed = RuleState.RemoveNamePrefix(str);
					RuleState nameMatch = ProxyConfig.Instance.StatesList.FindById(unPrefixed);
					if (nameMatch != null)
					{
						reState.Add(nameMatch);
					}
				}
			}
			return reState;
		}
		public RuleInputEventList GetRuleInputEvents()
		{
			return GetRuleInputEvents(_ruleBody);
		}
		public RuleStateList GetRuleStates()
		{
			return GetRuleStates(_ruleBody);
		}

		static public TimeSpan GetEffectiveTimeout(int timeoutMilliseconds)
		{
			TimeSpan ts;
			if (timeoutMilliseconds > 0)
			{
				// For example, 1500 gives 1.5 seconds.
				ts = new TimeSpan(0, 0, 0, 0, timeoutMilliseconds);
			}
			else
			{
				// Zero or a negative value means no timeout, shown as a span of 3650 days.
				ts = new TimeSpan(3650, 0, 0, 0); // Approx ten years
			}
			return ts;
		}

		public static String SymbolizeExpression(String expression)
		{
			string re = expression;
			// Lower-case operator words are replaced before upper-case ones. Replace is plain text
			// replacement, so an operator word inside an id is replaced too.
			foreach (KeyValuePair<String, String> pair in EventProxydefinitions.OperatorsLower)
			{
				re = re.Replace(pair.Key, pair.Value);
			}
			foreach (KeyValuePair<String, String> pair in EventProxydefinitions.OperatorsUpper)
			{
				re = re.Replace(pair.Key, pair.Value);
			}
			return re;
		}
	}


	/// <summary>
	/// A List of Rule
	/// Has version with Find()
	/// </summary>
	public class RuleList : List<Rule>
	{
		/// <summary>
		/// This inner list is separate from the base list, which FromXml, AddRule, ToXml and Find
		/// use.
		/// </summary>
		private List<Rule> _rulesList;

		public List<Rule> RulesList
		{
			get { return _rulesList; }
			set
			{
				_rulesList = value;
			}
		}

		/// <summary>
		/// Initializes the state of the rule engine in the constructor.
		/// </summary>
		public RuleList()
		{
			_rulesList = new List<Rule>();
		}

		/// <summary>
		/// Add pattern to rule engine.
		/// </summary>
		/// <param name="r"></param>
		public void AddRule(Rule r)
		{
			Add(r);
		}


		internal void FromXml(XmlNode root)
		{
			try
			{
				// A missing "rules" element leaves the list empty. A rule that fails to parse
				// stops the load, keeping only the rules before it.
				XmlNode rulesNode = root.SelectSingleNode(Rule._rulesTag);
				if (rulesNode != null)
				{
					XmlNodeList nodes = rulesNode.SelectNodes(Rule._ruleTag);
					foreach (XmlNode node in nodes)
					{
						Rule rule = new Rule(node);
						Add(rule);
					}
				}
			}
			catch (Exception ex)
			{
				EventProxyLogger.LogException(ex);
			}
		}

		internal void ToXml(XmlNode parent)
		{
			XmlDocument dom = parent.OwnerDocument;
			XmlNode element = dom.CreateElement(Rule._rulesTag);
			parent.AppendChild(element);
			foreach (Rule rule in this)
			{
				rule.ToXml(element);
			}
		}

		//Find Rule
		public Rule Find(string id)
		{
			return base.Find(rule => rule.Id == id);
		}

	}
}
