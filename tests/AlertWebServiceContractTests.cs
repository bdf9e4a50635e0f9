/*
 * Checks that a call through the IGenericXmlAlertWebService contract crosses a real HTTP channel
 * with every argument intact and brings the service's answer back. An echo service is hosted on a
 * free loopback port over BasicHttpBinding, a channel factory calls InsertXml on it, and the
 * answer is compared with the same join built from the values sent.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Xunit;

namespace VideoOS.Tests
{
    public class AlertWebServiceContractTests
    {
        /// <summary>
        /// Answers with what reached it, so the test sees every argument cross the channel.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private class EchoService : IGenericXmlAlertWebService
        {
            public string InsertXml(string token, Guid sourceId, DateTime timestamp, string transactionXml, byte[] binary, string transactionName, string transId)
            {
                // Each argument becomes one field. The byte array is sent as its length, so three
                // bytes read as 3, and the round-trip "o" format keeps the time's kind marker in
                // the text.
                return string.Join("|", token, sourceId, timestamp.ToString("o"), transactionXml, binary.Length, transactionName, transId);
            }
        }

        [Fact]
        public void InsertXml_ReachesTheServiceAndBringsItsAnswerBack()
        {
            // Port 0 lets the system pick a free port, and the probe is stopped again so the
            // service host can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Uri address = new Uri("http://127.0.0.1:" + port + "/GenericXmlAlertWebService");
            Guid source = Guid.NewGuid();
            DateTime timestamp = new DateTime(2026, 12, 14, 8, 30, 0, DateTimeKind.Utc);

            string answer;
            // Hosting an existing instance needs the InstanceContextMode.Single that EchoService
            // declares.
            using (ServiceHost host = new ServiceHost(new EchoService(), address))
            {
                host.AddServiceEndpoint(typeof(IGenericXmlAlertWebService), new BasicHttpBinding(), "");
                host.Open();
                ChannelFactory<IGenericXmlAlertWebService> factory =
                    new ChannelFactory<IGenericXmlAlertWebService>(new BasicHttpBinding(), new EndpointAddress(address));
                answer = factory.CreateChannel().InsertXml("token", source, timestamp, "<alert/>", new byte[] { 1, 2, 3 }, "Plate read", "7");
                factory.Close();
            }

            Assert.Equal(string.Join("|", "token", source, timestamp.ToString("o"), "<alert/>", 3, "Plate read", "7"), answer);
        }
    }
}
