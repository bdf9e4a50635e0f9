using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventProxy.Common;
using System.Xml;

namespace VideoOS.EventProxy.ProxyConfiguration
{
	/// <summary>
	/// The RuleInputEvent list contains a set of ConfiguredEvent to be used in the ruleBody logical experessions.
	/// This class does not inherit from ConfiguredEvent, but rather has a ConfiguredEvent member.
	/// </summary>
	public class RuleInputEvent : IRuleElement
	{
		internal const string _eventTag = "event";
		const string _idTag = "id";
		const string _textTag = "text";

		private ConfiguredEvent _event;
		private DateTime _expirationTime;

		public RuleInputEvent()
		{ }

		public RuleInputEvent(XmlNode eventNode)
		{
			FromXml(eventNode);
		}
		/// <summary>
		/// This rule's mapping to a configured event.
		/// </summary>
		public ConfiguredEvent Event
		{
			get { return _event; }
			set { _event = value; }
		}
		/// <summary>
		/// This rule's expiration time.
		/// </summary>
		public DateTime ExpirationTime
		{
			get { return _expirationTime; }
			set { _expirationTime = value; }
		}
		/// <summary>
		/// Id of the Event, which may be referred to in rule bodies
		/// </summary>
		public string Id
		{
			get
			{
				// When no event is attached, the id is empty, so FindById("") would match such
				// entries.
				string id = "";
				if (_event != null)
				{
					id = _event.Id;
				}
				return id;
			}
		}
		/// <summary>
		/// True if state has not yet expired
		/// </summary>
		public bool IsSet
		{
			get
			{
				// For example, if ExpirationTime is still ahead of the current local time, the
				// event counts as set. An unset time, DateTime.MinValue, always reads as not set.
				return ExpirationTime >= DateTime.Now;
			}
		}

		internal void FromXml(XmlNode eventNode)
		{
			// A fresh ConfiguredEvent is built here rather than looked up in the configured input
			// list, so it is not linked to it.
			ConfiguredEvent ev = new ConfiguredEvent();
			XmlNode node = eventNode.SelectSingleNode(_idTag);
			if (node == null)
			{
				throw new ArgumentNullException("RuleInputEvent.id");
			}
			ev.Id = node.InnerText;

			node = eventNode.SelectSingleNode(_textTag);
			if (node == null)
			{
				throw new ArgumentNullException("RuleInputEvent.text");
			}
			ev.Text = node.InnerText;
			this._event = ev;
		}

		internal void ToXml(XmlNode parent)
		{
			XmlDocument dom = parent.OwnerDocument;
			XmlNode element = dom.CreateElement(_eventTag);
			parent.AppendChild(element);

			XmlElement eventElement = dom.CreateElement(_idTag);
			eventElement.InnerText = _event.Id;
			element.AppendChild(eventElement);

			eventElement = dom.CreateElement(_textTag);
			eventElement.InnerText = _event.Text;
			element.AppendChild(eventElement);
		}
	}

	/// <summary>
	/// A List of RuleInputEvent
	/// </summary>
	public class RuleInputEventList : List<RuleInputEvent>
	{
		internal void FromXml(XmlNode root)
		{
			try
			{
				// A malformed event throws, and the catch logs it and stops the load, so events
				// after it are dropped.
				XmlNodeList nodes = root.SelectNodes(RuleInputEvent._eventTag);
				if (nodes != null)
				{
					foreach (XmlNode node in nodes)
					{
						RuleInputEvent ev = new RuleInputEvent(node);
						Add(ev);
					}
				}
			}
			catch (Exception ex)
			{
				EventProxyLogger.LogException(ex);
			}
		}

		internal void ToXml(XmlNode parent, string topTag)
		{
			XmlDocument dom = parent.OwnerDocument;
			XmlNode element = dom.CreateElement(topTag);
			parent.AppendChild(element);
			foreach (RuleInputEvent ev in this)
			{
				ev.ToXml(element);
			}
		}

		//Find InputEvent
		public RuleInputEvent FindById(string id)
		{
			return Find(ev => ev.Id == id);
		}

		public RuleInputEvent FindByText(string input)
		{
			// Same substring rule as ConfiguredEventList.FindByText. An entry with no Event throws
			// a NullReferenceException here.
			return Find(ev => input.Contains(ev.Event.Text));
		}
	}
}
