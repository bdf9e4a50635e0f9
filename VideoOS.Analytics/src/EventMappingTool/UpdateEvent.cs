/*
 * Declares an event-arguments type that derives from System.EventArgs and carries no data.
 */
namespace VideoOS.Analytics.EventMappingTool
{
    class UpdateEvent : System.EventArgs
    {
        public UpdateEvent()
        {
        }
    }
}
