/*
 * Runs the real ProxyWorker end to end. RunningWorker writes a config with a single rule next to
 * the ProxyConfig assembly, starts the worker and listens on loopback for what its sender emits.
 * Tests feed inputs either over the network or straight into ProcessInput, then count the outputs
 * to check operator precedence, timeouts, retriggering, resets and firing once per rise. Every
 * RunningWorker rewrites the same config file, so these tests depend on the assembly-wide switch
 * in TestFiles that disables parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using VideoOS.EventProxy.EventFilter;
using VideoOS.EventProxy.ProxyConfiguration;
using Xunit;

namespace VideoOS.Tests
{
    /// <summary>
    /// Writes EventProxyConfig.xml into the program folder with one rule, starts a ProxyWorker on it,
    /// and collects what its sender sends to a listener on loopback.
    /// </summary>
    sealed class RunningWorker : IDisposable
    {
        /// <summary>
        /// ReceiverPort is chosen once per instance and written into the config before Start.
        /// </summary>
        public readonly ProxyWorker Worker = new ProxyWorker();
        public readonly int ReceiverPort = FreePort();
        /// <summary>
        /// Only one of these is created, matching the sender protocol. The other stays null, which
        /// Outputs and Dispose check before using it.
        /// </summary>
        private readonly TcpListener _tcpOutput;
        private readonly UdpClient _udpOutput;

        public RunningWorker(string body, int timeOut = 0, bool retrigger = false,
            ProxyProtocolType receiver = ProxyProtocolType.Udp, ProxyProtocolType sender = ProxyProtocolType.Tcp)
        {
            ProxyConfig config = new ProxyConfig(TestFiles.Data("EventProxyConfig.xml"));
            config.Init();
            Rule rule = new Rule();
            rule.Id = "rule";
            rule.TimeOut = timeOut;
            rule.RetriggerTimer = retrigger;
            rule.OutputEvent = config.OutputEventsList.FindById("alarm");
            rule.RuleBody = body;
            // The data file's rules are cleared so that only the rule under test can send output;
            // its output event is alarm, with the text Alarm cam1.
            config.RulesList.Clear();
            config.RulesList.Add(rule);
            config.ReceiverProtocoltype = receiver;
            config.ReceiverPort = ReceiverPort;
            config.SenderProtocoltype = sender;
            if (sender == ProxyProtocolType.Tcp)
            {
                // Binding to port 0 lets the OS pick a free port, which is read back and given to
                // the sender.
                _tcpOutput = new TcpListener(IPAddress.Loopback, 0);
                _tcpOutput.Start();
                config.SenderPort = ((IPEndPoint)_tcpOutput.LocalEndpoint).Port;
            }
            else
            {
                _udpOutput = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                config.SenderPort = ((IPEndPoint)_udpOutput.Client.LocalEndPoint).Port;
            }
            // Output and state logging are switched on for the trace checks in
            // ArmedMotion_IsSentOnce_OverLoopback.
            config.LogOutputEvents = config.LogStateChanges = true;
            // The config is written next to the ProxyConfig assembly, the same place the setup
            // test copies its file to, before the worker starts.
            config.Save(Path.Combine(Path.GetDirectoryName(typeof(ProxyConfig).Assembly.Location), "EventProxyConfig.xml"));
            Worker.Start();
        }

        /// <summary>
        /// Binds a listener to port 0, reads the port the OS assigned, and releases it for the
        /// worker's receiver.
        /// </summary>
        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Feeds inputs to the rule engine directly and returns how many outputs they caused.
        /// </summary>
        public int Process(params string[] inputs)
        {
            foreach (string input in inputs)
                Worker.ProcessInput(input);
            // With a zero wait the loop body runs once. It collects whatever has already arrived
            // and, if nothing has, sleeps 50 ms before returning, so the count covers only outputs
            // sent during that pass.
            return Outputs(TimeSpan.Zero).Count;
        }

        /// <summary>
        /// The outputs sent so far, waiting up to the given time for the first one.
        /// </summary>
        public List<string> Outputs(TimeSpan wait)
        {
            List<string> outputs = new List<string>();
            // Waiting stops at the first pass that finds anything, and later outputs are left for
            // the next call.
            DateTime end = DateTime.Now + wait;
            do
            {
                // Each TCP output arrives on its own connection and is read until the sender
                // closes it, while each UDP datagram counts as one output.
                while (_tcpOutput != null && _tcpOutput.Pending())
                    using (TcpClient client = _tcpOutput.AcceptTcpClient())
                        outputs.Add(new StreamReader(client.GetStream(), Encoding.ASCII).ReadToEnd());
                while (_udpOutput != null && _udpOutput.Available > 0)
                {
                    IPEndPoint remote = null;
                    outputs.Add(Encoding.ASCII.GetString(_udpOutput.Receive(ref remote)));
                }
                if (outputs.Count == 0)
                    Thread.Sleep(50);
            } while (outputs.Count == 0 && DateTime.Now < end);
            return outputs;
        }

        public void Dispose()
        {
            // The worker is stopped before the listeners close.
            Worker.Stop();
            if (_tcpOutput != null)
                _tcpOutput.Stop();
            if (_udpOutput != null)
                _udpOutput.Close();
        }
    }

    public class ProxyWorkerTests
    {
        /// <summary>
        /// Each call opens a new TCP connection or sends one datagram to the worker's receiver. It
        /// then pauses 100 ms, giving the worker time to handle the input before the next one.
        /// </summary>
        private static void Send(ProxyProtocolType protocol, int port, string text)
        {
            byte[] data = Encoding.ASCII.GetBytes(text);
            if (protocol == ProxyProtocolType.Tcp)
                using (TcpClient client = new TcpClient("127.0.0.1", port))
                    client.GetStream().Write(data, 0, data.Length);
            else
                using (UdpClient client = new UdpClient())
                    client.Send(data, data.Length, "127.0.0.1", port);
            Thread.Sleep(100);
        }

        [Theory]
        [InlineData(ProxyProtocolType.Udp, ProxyProtocolType.Tcp)]
        [InlineData(ProxyProtocolType.Tcp, ProxyProtocolType.Udp)]
        public void ArmedMotion_IsSentOnce_OverLoopback(ProxyProtocolType receiver, ProxyProtocolType sender)
        {
            // The marker makes the dropped-input line unique to this run within the shared trace
            // log.
            string marker = Guid.NewGuid().ToString();
            List<string> outputs;
            using (RunningWorker running = new RunningWorker("cam1 AND State.Armed", 5000, false, receiver, sender))
            {
                // The inputs play out in order. Motion before arming gives nothing, and the door
                // line matches no event and is dropped. System armed sets Armed, so the next
                // motion fires Alarm cam1, while the repeat within the 5000 ms timeout fires
                // nothing new. After System disarmed, the last motion fails the state condition.
                foreach (string input in new[] { "Motion cam1", "Door opened " + marker, "System armed", "Motion cam1", "Motion cam1", "System disarmed", "Motion cam1" })
                    Send(receiver, running.ReceiverPort, input);
                outputs = running.Outputs(TimeSpan.FromSeconds(5));
                // After the first output arrives, a further 300 ms wait catches any late extra
                // output that would fail the single-output check.
                Thread.Sleep(300);
                outputs.AddRange(running.Outputs(TimeSpan.Zero));
            }

            Assert.Equal(new[] { "Alarm cam1" }, outputs);
            // ReadShared is used because the worker may still hold the trace log open for writing.
            string trace = TestFiles.ReadShared(Path.Combine(Path.GetDirectoryName(typeof(ProxyConfig).Assembly.Location), "TraceLogger.log"));
            Assert.Contains("Input matches no configured event and is dropped: Door opened " + marker, trace);
            Assert.Contains("State Armed changed to True by event arm", trace);
            Assert.Contains("Output event alarm sent: Alarm cam1", trace);
        }

        [Fact]
        public void AndBindsTighterThanOr()
        {
            // AND binds first, so the body reads cam1 | (cam2 & State.Armed). Unarmed cam2 gives
            // nothing, and cam1 alone fires.
            using (RunningWorker running = new RunningWorker("cam1 | cam2 & State.Armed"))
            {
                Assert.Equal(0, running.Process("Motion cam2"));
                Assert.Equal(1, running.Process("Motion cam1"));
            }
        }

        [Fact]
        public void NotAppliesToTheParenthesizedGroup()
        {
            // The NOT covers the whole group. Arming with no motion fires, cam2 makes the
            // expression false, and disarming keeps it false. Re-arming fires again, so by then
            // cam2 no longer holds the group true.
            using (RunningWorker running = new RunningWorker("!(cam1 | cam2) & State.Armed"))
            {
                Assert.Equal(1, running.Process("System armed"));
                Assert.Equal(0, running.Process("Motion cam2"));
                Assert.Equal(0, running.Process("System disarmed"));
                Assert.Equal(1, running.Process("System armed"));
            }
        }

        [Fact]
        public void InputEventsRunOutWithTheRuleTimer()
        {
            // With a 300 ms timeout, cam1 has run out after the 500 ms pause, so cam2 alone does
            // not fire. Sending cam1 again while cam2 is still set does fire.
            using (RunningWorker running = new RunningWorker("cam1 AND cam2", 300))
            {
                Assert.Equal(0, running.Process("Motion cam1"));
                Thread.Sleep(500);
                Assert.Equal(0, running.Process("Motion cam2"));
                Assert.Equal(1, running.Process("Motion cam1"));
            }
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void RetriggerTimer_ExtendsTheSetInputEvents(bool retrigger, int expected)
        {
            // With a 1000 ms timeout, cam1 comes at about 0 ms and again near 700, and cam2 near
            // 1400. Retriggering restarts cam1's timer at 700, so cam1 holds until about 1700 and
            // the rule fires. Without retriggering, cam1 runs out near 1000 and nothing fires.
            using (RunningWorker running = new RunningWorker("cam1 AND cam2", 1000, retrigger))
            {
                running.Process("Motion cam1");
                Thread.Sleep(700);
                running.Process("Motion cam1");
                Thread.Sleep(700);
                Assert.Equal(expected, running.Process("Motion cam2"));
            }
        }

        [Fact]
        public void AnEventOutsideTheRule_ResetsIt()
        {
            using (RunningWorker running = new RunningWorker("cam1 AND cam2"))
            {
                // System armed is an input event outside this rule and clears the cam1 already
                // seen, so cam2 does not complete the rule. The following cam1 does, because cam2
                // is still set.
                Assert.Equal(0, running.Process("Motion cam1", "System armed", "Motion cam2"));
                Assert.Equal(1, running.Process("Motion cam1"));
            }
        }

        [Fact]
        public void ARule_FiresOncePerRise()
        {
            // Output comes only when the rule turns true, so a repeat within 300 ms does nothing
            // and a new cam1 after the timeout fires again. An outside event resets the rule, so
            // the next cam1 fires even within the timeout.
            using (RunningWorker running = new RunningWorker("cam1", 300))
            {
                Assert.Equal(1, running.Process("Motion cam1"));
                Assert.Equal(0, running.Process("Motion cam1"));
                Thread.Sleep(500);
                Assert.Equal(1, running.Process("Motion cam1"));
                Assert.Equal(1, running.Process("System armed", "Motion cam1"));
            }
        }
    }
}
