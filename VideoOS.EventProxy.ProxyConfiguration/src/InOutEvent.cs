/*
 * Handles events keyed by a Guid id, read from and written to an "event" element with "id" and
 * "text" children. InOutEventList.FromXml builds one InOutEvent for each "event" child and stores
 * it under its Text. A missing child, an id that is not a valid Guid, or a repeated text throws,
 * is logged, and stops the load, while entries added before the failure stay. ToXml writes the
 * entries in sorted text order, not in the order they were read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventProxy.Common;
using System.Xml;

namespace VideoOS.EventProxy.ProxyConfiguration
{
    /// <summary>
    /// An input/ rule input event associated with a Guid
    /// </summary>
    /// 

    public class InOutEvent
	{
        internal const string _eventTag = "event";
        const string _idTag = "id";
        const string _textTag = "text";
        private Guid _id = Guid.Empty;
        private string _text = "";

        public InOutEvent(Guid id, string text)
		{
			_id = id;
			_text = text;
		}

		/// <summary>
		/// Each call gets a new random Guid, so two events built from the same text have different
		/// ids.
		/// </summary>
		public InOutEvent(string text) : this(Guid.NewGuid(), text) { }

		public InOutEvent(XmlNode eventNode)
		{
			FromXml(eventNode);
		}

		/// <summary>
		/// Id of this input event
		/// </summary>
		public Guid Id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// Text description of this input event
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		internal void FromXml(XmlNode eventNode)
		{
			XmlNode idNode = eventNode.SelectSingleNode(_idTag);
			if (idNode == null)
			{
				throw new ArgumentNullException("InOutEvent.id");
			}
			// The Guid constructor throws FormatException when the id text is not in a Guid
			// format.
			_id = new Guid(idNode.InnerText);

			XmlNode textNode = eventNode.SelectSingleNode(_textTag);
			if (textNode == null)
			{
				throw new ArgumentNullException("InOutEvent.text");
			}
			_text = textNode.InnerText;
		}

		internal void ToXml(XmlNode parent)
		{
			XmlDocument dom = parent.OwnerDocument;
			XmlNode element = dom.CreateElement(_eventTag);
			parent.AppendChild(element);

			XmlElement eventElement = dom.CreateElement(_idTag);
			eventElement.InnerText = _id.ToString();
			element.AppendChild(eventElement);

			eventElement = dom.CreateElement(_textTag);
			eventElement.InnerText = _text;
			element.AppendChild(eventElement);
		}
	}

	/// <summary>
	/// A List of InOutEvents - input events of the JS SDK Client or rule InputEvent, or Output events from the proxy.
	/// </summary>
	public class InOutEventList : SortedList<string, InOutEvent>
	{

		internal void FromXml(XmlNode root)
		{
			try
			{
				XmlNodeList nodes = root.SelectNodes(InOutEvent._eventTag);
				if (nodes != null)
				{
					foreach (XmlNode node in nodes)
					{
						InOutEvent ev = new InOutEvent(node);
						// The key is the event's Text, so two events with the same text make Add
						// throw ArgumentException.
						Add(ev.Text, ev);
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
			// Values come out in key order, so the written XML is sorted by text.
			foreach (InOutEvent op in Values)
			{
				op.ToXml(element);
			}
		}
	}
}
