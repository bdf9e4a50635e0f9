/*
 * Stores events as an id and a text, reads and writes them as an "event" element with "id" and
 * "text" children, and keeps them in a list that can be searched by id or by text.
 * ConfiguredEventList.FromXml builds one ConfiguredEvent for each "event" child of the given node.
 * ToXml wraps the list in an element whose name the caller supplies, then has each event append
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventProxy.Common;
using System.Xml;

namespace VideoOS.EventProxy.ProxyConfiguration
{
	/// <summary>
	/// A configured event may be an input event to the proxy, or an event emitted by the proxy.
	/// </summary>
	/// 
	public class ConfiguredEvent
	{
		internal const string _eventTag = "event";
		const string _idTag = "id";
		const string _textTag = "text";

		string _id;
		string _text;

		public ConfiguredEvent()
		{ }
		public ConfiguredEvent(XmlNode eventNode)
		{
			FromXml(eventNode);
		}
		/// <summary>
		/// Anything may be the Id, but it should be able to uniquely find the event.
		/// </summary>
		public string Id
		{
			get { return _id; }
			set { _id = value; }
		}
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
		/// <summary>
		/// For Id "7" and Text "Door" this gives "7 (Door)".
		/// </summary>
		public string DisplayText { get { return String.Format("{0} ({1})", Id, Text); } }

		internal void FromXml(XmlNode eventNode)
		{
			XmlNode idNode = eventNode.SelectSingleNode(_idTag);
			if (idNode == null)
			{
				// Both children are required, and a missing one throws here;
				// ConfiguredEventList.FromXml catches it.
				throw new ArgumentNullException("ConfiguredEvent.id");
			}
			_id = idNode.InnerText;

			XmlNode textNode = eventNode.SelectSingleNode(_textTag);
			if (textNode == null)
			{
				throw new ArgumentNullException("ConfiguredEvent.text");
			}
			_text = textNode.InnerText;
		}

		internal void ToXml(XmlNode parent)
		{
			XmlDocument dom = parent.OwnerDocument;
			XmlNode element = dom.CreateElement(_eventTag);
			parent.AppendChild(element);

			XmlElement eventElement = dom.CreateElement(_idTag);
			eventElement.InnerText = _id;
			element.AppendChild(eventElement);

			eventElement = dom.CreateElement(_textTag);
			eventElement.InnerText = _text;
			element.AppendChild(eventElement);
		}
	}

	/// <summary>
	/// A List of ConfiguredEvent
	/// </summary>
	public class ConfiguredEventList : List<ConfiguredEvent>
	{

		internal void FromXml(XmlNode root)
		{
			try
			{
				// SelectNodes with a bare name matches direct "event" children only, not deeper
				// descendants.
				XmlNodeList nodes = root.SelectNodes(ConfiguredEvent._eventTag);
				if (nodes != null)
				{
					foreach (XmlNode node in nodes)
					{
						ConfiguredEvent cEvent = new ConfiguredEvent(node);
						Add(cEvent);
					}
				}
			}
			catch (Exception ex)
			{
				// Loading stops at the first bad event, but the events added before it stay in the
				// list.
				EventProxyLogger.LogException(ex);
			}
		}

		internal void ToXml(XmlNode parent, string topTag)
		{
			XmlDocument dom = parent.OwnerDocument;
			XmlNode element = dom.CreateElement(topTag);
			parent.AppendChild(element);
			foreach (ConfiguredEvent cEvent in this)
			{
				cEvent.ToXml(element);
			}
		}

		public ConfiguredEvent FindById(string id)
		{
			// List.Find returns the first match in list order, or null when no event has this id.
			return Find(ev => ev.Id == id);
		}

		public ConfiguredEvent FindByText(string input)
		{
			// This is a reverse match: an event is found when its Text appears inside input, so
			// "Door opened" matches Text "Door". When several texts fit, the event earliest in the
			// list wins.
			return Find(ev => input.Contains(ev.Text));
		}
	}
}
