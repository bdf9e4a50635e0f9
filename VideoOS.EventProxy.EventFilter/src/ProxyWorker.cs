using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using VideoOS.EventProxy.Common;
using VideoOS.EventProxy.ProxyConfiguration;
using VideoOS.EventProxyConfiguration;

namespace VideoOS.EventProxy.EventFilter
{
	/// <summary>
	/// The rule engine the service runs: receives input events, keeps the rule states, evaluates the
	/// rules and sends their output events.
	/// </summary>
	public class ProxyWorker
	{
		private ProxyConfig _config;
		private EventSenderBase _sender;
		private TcpListener _tcpListener;
		private UdpClient _udpClient;
		private Thread _thread;
		private volatile bool _running;

		/// <summary>
		/// The last value of each rule, so that a rule fires only when it goes from false to true.
		/// </summary>
		private Dictionary<Rule, bool> _ruleValues = new Dictionary<Rule, bool>();

		/// <summary>
		/// Reads EventProxyConfig.xml from the program folder, creates the sender and starts listening
		/// for input events on a background thread.
		/// </summary>
		public void Start()
		{
			_config = new ProxyConfig();
			_config.Init();
			foreach (Rule rule in _config.RulesList)
				_ruleValues[rule] = Evaluate(rule);

			if (_config.SenderProtocoltype == ProxyProtocolType.Tcp)
				_sender = new TcpEventSender(_config.SenderHost, _config.SenderPort);
			else
				_sender = new UdpEventSender(_config.SenderHost, _config.SenderPort);

			// An empty receiver host listens on every local address.
			IPAddress address = String.IsNullOrEmpty(_config.ReceiverHost) ? IPAddress.Any : Dns.GetHostAddresses(_config.ReceiverHost)[0];
			IPEndPoint endPoint = new IPEndPoint(address, _config.ReceiverPort);
			if (_config.ReceiverProtocoltype == ProxyProtocolType.Tcp)
			{
				_tcpListener = new TcpListener(endPoint);
				_tcpListener.Start();
			}
			else
			{
				_udpClient = new UdpClient(endPoint);
			}

			_running = true;
			_thread = new Thread(Listen);
			_thread.IsBackground = true;
			_thread.Start();
			EventProxyLogger.LogInfo("Listening for {0} input events on {1}", _config.ReceiverProtocoltype, endPoint);
		}

		/// <summary>
		/// Stops listening, ends the thread and flushes the logs.
		/// </summary>
		public void Stop()
		{
			_running = false;
			if (_tcpListener != null)
				_tcpListener.Stop();
			if (_udpClient != null)
				_udpClient.Close();
			if (_thread != null)
				_thread.Join();
			EventProxyLogger.LogInfo("Stopped listening for input events");
			EventProxyLogger.FlushLog();
		}

		private void Listen()
		{
			while (_running)
			{
				try
				{
					ProcessInput(_tcpListener != null ? ReceiveTcp() : ReceiveUdp());
				}
				catch (Exception ex)
				{
					// Closing the socket in Stop ends a waiting receive with an exception.
					if (_running)
						EventProxyLogger.LogException("Input event failed", ex);
				}
			}
		}

		/// <summary>
		/// Over TCP, the text of each accepted connection, read to its end, is one input.
		/// </summary>
		private string ReceiveTcp()
		{
			using (TcpClient client = _tcpListener.AcceptTcpClient())
			using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// Over UDP, each datagram is one input.
		/// </summary>
		private string ReceiveUdp()
		{
			IPEndPoint remote = null;
			return Encoding.ASCII.GetString(_udpClient.Receive(ref remote));
		}

		/// <summary>
		/// Handles one input: finds its event, changes the states it sets or resets, and evaluates
		/// the rules.
		/// </summary>
		/// <param name="input">input string from system</param>
		internal void ProcessInput(string input)
		{
			if (_config.LogInputEvents)
				EventProxyLogger.LogInfo("Input received: {0}", input);
			ConfiguredEvent ev = _config.GetEventForInput(input);
			if (ev == null)
			{
				EventProxyLogger.LogInfo("Input matches no configured event and is dropped: {0}", input);
				return;
			}

			// Rules whose input events have run out since the last input become false first, so
			// that they may fire again.
			foreach (Rule rule in _config.RulesList)
				UpdateRule(rule);

			foreach (RuleState state in _config.GetChangedStatesForEvent(ev.Id))
			{
				state.IsSet = state.SetByEvent(ev.Id);
				if (_config.LogStateChanges)
					EventProxyLogger.LogInfo("State {0} changed to {1} by event {2}", state.Id, state.IsSet, ev.Id);
			}

			DateTime now = DateTime.Now;
			foreach (Rule rule in _config.RulesList)
			{
				ApplyEvent(rule, ev.Id, now);
				UpdateRule(rule);
			}
		}

		/// <summary>
		/// An event in the rule's input events is set until the rule's timer runs out; any other
		/// event resets the rule.
		/// </summary>
		private static void ApplyEvent(Rule rule, string eventId, DateTime now)
		{
			if (rule.InputEvents.FindById(eventId) == null)
			{
				rule.RuleExpirationTime = DateTime.MinValue;
				foreach (RuleInputEvent inputEvent in rule.InputEvents)
					inputEvent.ExpirationTime = DateTime.MinValue;
				return;
			}

			// The timer starts with the first contributing event. With RetriggerTimer every
			// contributing event restarts it, which extends all the rule's set input events.
			if (rule.RetriggerTimer || rule.RuleExpirationTime < now)
				rule.RuleExpirationTime = now + rule.EffectiveTimeout;
			foreach (RuleInputEvent inputEvent in rule.InputEvents)
			{
				if (inputEvent.Id == eventId || (rule.RetriggerTimer && inputEvent.IsSet))
					inputEvent.ExpirationTime = rule.RuleExpirationTime;
			}
		}

		/// <summary>
		/// Evaluates the rule and sends its output event when it goes from false to true.
		/// </summary>
		private void UpdateRule(Rule rule)
		{
			bool value = Evaluate(rule);
			if (value == _ruleValues[rule])
				return;

			_ruleValues[rule] = value;
			if (_config.LogRuleEngineChanges)
				EventProxyLogger.LogInfo("Rule {0} changed to {1}", rule.Id, value);
			if (value)
			{
				if (_config.LogOutputEvents)
					EventProxyLogger.LogInfo("Output event {0} sent: {1}", rule.OutputEvent.Id, rule.OutputEvent.Text);
				_sender.Send(rule.OutputEvent.Text);
			}
		}

		/// <summary>
		/// Evaluates the rule's symbolized body. A body that can't be read is logged and counts as false.
		/// </summary>
		private bool Evaluate(Rule rule)
		{
			try
			{
				return new RuleExpression(rule, _config).Evaluate();
			}
			catch (FormatException ex)
			{
				EventProxyLogger.LogException(ex);
				return false;
			}
		}

		/// <summary>
		/// A rule body over input event ids and State.-prefixed state ids: ! binds tightest, then
		/// &amp;, then |; parentheses group.
		/// </summary>
		private class RuleExpression
		{
			private Rule _rule;
			private ProxyConfig _config;
			private List<string> _tokens = new List<string>();
			private int _position;

			public RuleExpression(Rule rule, ProxyConfig config)
			{
				_rule = rule;
				_config = config;
				// Operators, parentheses and spaces separate the operands, as in Rule.SplitRuleBody.
				foreach (Match match in Regex.Matches(rule.SymbolizedBody, @"[!&|()]|[^!&|()\s]+"))
					_tokens.Add(match.Value);
			}

			public bool Evaluate()
			{
				bool value = Or();
				if (_position < _tokens.Count)
					throw new FormatException(String.Format("Rule {0}: unexpected '{1}'", _rule.Id, _tokens[_position]));
				return value;
			}

			private bool Or()
			{
				bool value = And();
				while (_position < _tokens.Count && _tokens[_position] == "|")
				{
					_position++;
					value = And() | value;
				}
				return value;
			}

			private bool And()
			{
				bool value = Operand();
				while (_position < _tokens.Count && _tokens[_position] == "&")
				{
					_position++;
					value = Operand() & value;
				}
				return value;
			}

			private bool Operand()
			{
				if (_position == _tokens.Count)
					throw new FormatException(String.Format("Rule {0}: operand missing at the end", _rule.Id));
				string token = _tokens[_position++];
				if (token == "!")
					return !Operand();
				if (token == "(")
				{
					bool value = Or();
					if (_position == _tokens.Count || _tokens[_position++] != ")")
						throw new FormatException(String.Format("Rule {0}: ')' missing", _rule.Id));
					return value;
				}
				if ("&|)".Contains(token))
					throw new FormatException(String.Format("Rule {0}: unexpected '{1}'", _rule.Id, token));

				// Operands are resolved as GetRuleInputEvents and GetRuleStates resolve them.
				IRuleElement element;
				if (RuleState.IsStatePrefixed(token))
					element = _config.StatesList.FindById(RuleState.RemoveNamePrefix(token));
				else
					element = _rule.InputEvents.FindById(token);
				return element != null && element.IsSet;
			}
		}
	}
}
