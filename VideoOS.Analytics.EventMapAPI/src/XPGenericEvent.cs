using System;

namespace VideoOS.Analytics.EventMapAPI
{
    /// <summary>
    /// An analytics event, known by its text.
    /// </summary>
    public class XPGenericEvent
    {
        private String _text;

        public XPGenericEvent(String text)
        {
            _text = text;
        }

        /// <summary>
        /// Text of the analytics event
        /// </summary>
        public String Text
        {
            get { return _text; }
        }
    }
}
