namespace VideoOS.Analytics.EventMapAPI
{
    /// <summary>
    /// A server of the event mapping, holding its properties.
    /// </summary>
    public class Server
    {
        private ServerProperties _serverProperties = new ServerProperties();

        public ServerProperties ServerProperties
        {
            get { return _serverProperties; }
        }
    }

    /// <summary>
    /// Properties of a server.
    /// </summary>
    public class ServerProperties
    {
        private string _host;

        /// <summary>
        /// Host name or address of the server
        /// </summary>
        public string Host
        {
            get { return _host; }
            set { _host = value; }
        }
    }
}
