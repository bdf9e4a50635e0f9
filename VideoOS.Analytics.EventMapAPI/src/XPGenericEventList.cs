using System;
using System.Collections.Generic;

namespace VideoOS.Analytics.EventMapAPI
{
    /// <summary>
    /// An analytics event list, in the order the events were added.
    /// </summary>
    public class XPGenericEventList : IXPGenericEventList
    {
        private List<XPGenericEvent> _events = new List<XPGenericEvent>();

        public XPGenericEvent AddEvent(String text)
        {
            XPGenericEvent genericEvent = new XPGenericEvent(text);
            _events.Add(genericEvent);
            return genericEvent;
        }

        /// <returns>The first event with the given text, or null</returns>
        public XPGenericEvent FindByText(String text)
        {
            return _events.Find(genericEvent => genericEvent.Text == text);
        }

        public bool TextExists(String text)
        {
            return FindByText(text) != null;
        }

        public int GetCount()
        {
            return _events.Count;
        }

        public XPGenericEvent GetItem(int index)
        {
            return _events[index];
        }
    }
}
