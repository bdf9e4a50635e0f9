using System;
using System.Runtime.InteropServices;

namespace VideoOS.Analytics.EventMapAPI
{
    /// <summary>
    /// Interface for an analytics event list.
    /// </summary>
    [ComVisible(true)]
    [Guid("721B6ACD-7FA8-43e7-8DD8-9A67955522A0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IXPGenericEventList
    {
        /// <summary>
        /// Add analytics event with given text
        /// </summary>
        /// <param name="text"></param>
        /// <returns>XPGenericEvent</returns>
        XPGenericEvent AddEvent(String text);

        /// <summary>
        /// Find analytics event with given text in XPGenericEventList.
        /// </summary>
        /// <param name="text"></param>
        /// <returns>XPGenericEvent</returns>
        XPGenericEvent FindByText(String text);

        /// <summary>
        /// Check if an analytics event with given text exists in XPGenericEventList
        /// </summary>
        /// <param name="text"></param>
        /// <returns>True if found</returns>
        bool TextExists(String text);

        /// <summary>
        /// Get the number of analytics events defined in XPGenericEventList
        /// </summary>
        /// <returns>int</returns>
        int GetCount();

        /// <summary>
        /// Get the n'th event defined in XPGenericEventList
        /// </summary>
        /// <param name="index"></param>
        /// <returns>XPGenericEvent</returns>
        XPGenericEvent GetItem(int index);
    }
}
