// Plain stand-ins for the native types in CallbackDelegate's signature, from the native half of the
// mixed NmAnalyticsServerAPI assembly, which can't be had.
namespace std
{
    /// <summary>
    /// An alert as the analytics server passes it to the callback.
    /// </summary>
    public struct NativeAlert
    {
    }
}

namespace NmTimeStamp
{
    /// <summary>
    /// The time stamp of an alert.
    /// </summary>
    public struct CmTimeStamp
    {
    }
}
