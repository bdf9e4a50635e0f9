using System;
using System.Net.Sockets;
using System.Text;

using VideoOS.EventProxyConfiguration;

namespace VideoOS.EventProxy.EventFilter
{
	/// <summary>
	/// An "event sender" which notifies an external program via TCP messages.
	/// In the sample implementation implementing <see cref="IEventFilter"/> this sender is used for outputing the filtered events.
	/// </summary>
	public class TcpEventSender : EventSenderBase
	{
		/// <summary>
		/// Constructs a TcpEventSender object.
		/// The Event Proxy (i.e. a class implementing <see cref="IEventFilter"/>) will create objects of this class using
		/// the paramters provided by the <see cref="EventSenderDestinationProperty"/>.
		/// </summary>
		/// <remarks>Each time a parameter is changed (such as Host name or socket address), the implementing class needs to refresh by
		/// calling CreateEventSenders() in <see cref="IEventFilter"/>. This will re-create this object with the updated parameters.</remarks>
		/// <param name="host">The host name.</param>
		/// <param name="port">The socket port address.</param>
		public TcpEventSender(string host, int port) : base(host, port) {}

		/// <summary>
		/// Implementation of <see cref="EventSenderBase.Send(string)"/> using of class <see cref="TcpClient"/>.
		/// </summary>
		/// <param name="output">The message to send</param>
		public override void Send(string output)
		{
			// A new connection is opened and closed for every event, so a refused connection, an
			// unknown host or a null output throws here and is only logged.
			try
			{
				//Port and server as configured in the recipients definition for the event type.
				using (TcpClient socket = new TcpClient(this.Host, this.Port))
				{	
					// Characters outside ASCII become '?', so the receiver never sees the original
					// non-ASCII text.
					byte[] message = Encoding.ASCII.GetBytes(output);
					// Disposing the client at the end of the using block waits up to 5 seconds for
					// unsent bytes to go out, then discards whatever is still queued.
					socket.LingerState = new LingerOption(true, 5);
					//send event:
					socket.GetStream().Write(message, 0, message.Length);
				}
			}
			catch (Exception ex)
			{
				VideoOS.EventProxy.Common.EventProxyLogger.LogException(ex);
			}
		}
	}

	/// <summary>
	/// An "event sender" which notifies an external program via UDP messages.
	/// In the sample implementation implementing <see cref="IEventFilter"/> this sender is used for outputing the filtered events.
	/// </summary>
	public class UdpEventSender : EventSenderBase
	{
		/// <summary>
		/// Constructs a UdpEventSender object.
		/// The Event Proxy (i.e. a class implementing <see cref="IEventFilter"/>) will create objects of this class using
		/// the paramters provided by the <see cref="EventSenderDestinationProperty"/>.
		/// </summary>
		/// <remarks>Each time a parameter is changed (such as Host name or socket address), the implementing class needs to refresh by
		/// calling CreateEventSenders() in <see cref="IEventFilter"/>. This will re-create this object with the updated parameters.</remarks>
		/// <param name="host">The host name.</param>
		/// <param name="port">The socket port address.</param>
		public UdpEventSender(string host, int port) : base(host, port) {}

		/// <summary>
		/// Implementation of <see cref="EventSenderBase.Send(string)"/> using of class <see cref="UdpClient"/>.
		/// </summary>
		/// <param name="output">The message to send</param>
		/// <remarks>If the project runs in an environment with firewalls etc., the release version of the class should be modified.
		/// E.g. an EventSender could be added, supporting SSL protected UDP or "asynchronous TCP".</remarks>
		public override void Send(string output)
		{
			// The remote host and port are fixed by the constructor, so Send needs no endpoint.
			try
			{
				//Port and server as configured in the recipients definition for the event type.
				using (UdpClient udpClient = new UdpClient(this.Host, this.Port))
				{
					byte[] message = Encoding.ASCII.GetBytes(output);
					// UDP gives no delivery confirmation, so a lost datagram is not logged; a
					// message too large for one datagram throws and is logged.
					udpClient.Send(message, message.Length);
				}
			}
			catch (Exception ex)
			{
				VideoOS.EventProxy.Common.EventProxyLogger.LogException(ex);
			}
		}
	}

}
