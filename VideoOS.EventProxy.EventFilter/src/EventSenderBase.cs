namespace VideoOS.EventProxyConfiguration
{
	/// <summary>
	/// Base of the "event senders", which send the text of an output event to an external program
	/// at a host and port.
	/// </summary>
	public abstract class EventSenderBase
	{
		private string _host;
		private int _port;

		/// <summary>
		/// Constructs an event sender.
		/// </summary>
		/// <param name="host">The host name.</param>
		/// <param name="port">The socket port address.</param>
		protected EventSenderBase(string host, int port)
		{
			_host = host;
			_port = port;
		}

		/// <summary>
		/// The host the events are sent to.
		/// </summary>
		public string Host
		{
			get { return _host; }
		}

		/// <summary>
		/// The port the events are sent to.
		/// </summary>
		public int Port
		{
			get { return _port; }
		}

		/// <summary>
		/// Sends one output event.
		/// </summary>
		/// <param name="output">The message to send</param>
		public abstract void Send(string output);
	}
}
