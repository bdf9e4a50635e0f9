/*
 * Exercises ProxyConfig against the shared EventProxyConfig.xml test data. Each test builds a
 * config with the path constructor followed by Init, then checks what was read, what Save writes
 * and reloads, and the lookups that map input text to events and states. Rules are expected to
 * hold the very same event and state objects as the config's lists, so edits and lookups stay
 * linked. Tests that save write to a uniquely named file in the temp folder and delete it after
 * reloading, so the data file itself is never rewritten.
 */
using System.IO;
using System.Linq;
using System.Xml;
using VideoOS.EventProxy.ProxyConfiguration;
using Xunit;

namespace VideoOS.Tests
{
    public class ProxyConfigTests
    {
        /// <summary>
        /// A ProxyConfig reads nothing until Init runs, and every test in this class except the
        /// failed-save one goes through this pair of calls.
        /// </summary>
        private static ProxyConfig Load(string path)
        {
            ProxyConfig config = new ProxyConfig(path);
            config.Init();
            return config;
        }

        [Fact]
        public void Init_ReadsEveryPartOfTheConfiguration()
        {
            ProxyConfig config = Load(TestFiles.Data("EventProxyConfig.xml"));

            // Lists keep the order of the file, and FindById looks an event up by its Id.
            Assert.Equal(new[] { "cam1", "cam2", "arm", "disarm" }, config.InputEventsList.Select(e => e.Id));
            Assert.Equal("Motion cam1", config.InputEventsList.FindById("cam1").Text);
            Assert.Equal(new[] { "alarm", "both" }, config.OutputEventsList.Select(e => e.Id));

            // The data holds one state, set by the arm event and reset by disarm. Both
            // InitialState and the current IsSet start false, and SetterText is the text of the
            // setting event.
            RuleState armed = Assert.Single(config.StatesList);
            Assert.Equal("arm", armed.SetterId);
            Assert.Equal("disarm", armed.ResetterId);
            Assert.False(armed.InitialState);
            Assert.False(armed.IsSet);
            Assert.Equal("System armed", armed.SetterText);

            // The alarm rule waits 5000 ms without retriggering. Assert.Same checks that Init
            // links the rule to the very output event and state objects held in the config's lists
            // rather than to copies. Only cam1 counts as an input event, while State.Armed becomes
            // a state reference.
            Rule alarm = config.RulesList.Find("alarm");
            Assert.Equal(5000, alarm.TimeOut);
            Assert.False(alarm.RetriggerTimer);
            Assert.Same(config.OutputEventsList.FindById("alarm"), alarm.OutputEvent);
            Assert.Equal(new[] { "cam1" }, alarm.InputEvents.Select(e => e.Id));
            Assert.Same(armed, Assert.Single(alarm.StatesList));

            // SymbolizedBody gives the body with its operator words replaced by symbols, and a
            // rule without State references has an empty StatesList.
            Rule both = config.RulesList.Find("both");
            Assert.True(both.RetriggerTimer);
            Assert.Equal("cam1 & cam2", both.SymbolizedBody);
            Assert.Equal(new[] { "cam1", "cam2" }, both.InputEvents.Select(e => e.Id));
            Assert.Empty(both.StatesList);

            // Receiver and sender protocols, endpoints and the four logging switches are read as
            // well.
            Assert.Equal(ProxyProtocolType.Udp, config.ReceiverProtocoltype);
            Assert.Equal("127.0.0.1", config.ReceiverHost);
            Assert.Equal(5001, config.ReceiverPort);
            Assert.Equal(ProxyProtocolType.Tcp, config.SenderProtocoltype);
            Assert.Equal(5002, config.SenderPort);
            Assert.True(config.LogInputEvents);
            Assert.False(config.LogOutputEvents);
            Assert.True(config.LogRuleEngineChanges);
            Assert.False(config.LogStateChanges);
        }

        [Fact]
        public void Save_ThenReload_GivesTheSameConfiguration()
        {
            // A fresh GUID in the name keeps each run's file apart, and the file is deleted right
            // after reloading.
            string path = Path.Combine(Path.GetTempPath(), "EventProxyConfig-" + System.Guid.NewGuid() + ".xml");
            ProxyConfig config = Load(TestFiles.Data("EventProxyConfig.xml"));
            // Changed sender settings and a changed logging switch must survive the round trip.
            config.SenderHost = "localhost";
            config.SenderPort = 6000;
            config.LogStateChanges = true;
            config.Save(path);
            // The raw text is kept before deletion for the XML check at the end.
            string saved = File.ReadAllText(path);

            ProxyConfig reloaded = Load(path);
            File.Delete(path);

            // Events are compared by DisplayText, which carries both Id and Text, in order.
            Assert.Equal(config.InputEventsList.Select(e => e.DisplayText), reloaded.InputEventsList.Select(e => e.DisplayText));
            Assert.Equal(config.OutputEventsList.Select(e => e.DisplayText), reloaded.OutputEventsList.Select(e => e.DisplayText));
            Assert.Equal("Armed", Assert.Single(reloaded.StatesList).Id);
            // RuleBody is written as stored, so the second rule keeps its word operators. The
            // timeout -1000 is the same value RuleDialog stores for an infinite timeout.
            Assert.Equal(new[] { "cam1 & State.Armed", "cam1 AND cam2" }, reloaded.RulesList.Select(r => r.RuleBody));
            Assert.Equal(new[] { 5000, -1000 }, reloaded.RulesList.Select(r => r.TimeOut));
            Assert.Equal("localhost", reloaded.SenderHost);
            Assert.Equal(6000, reloaded.SenderPort);
            Assert.True(reloaded.LogStateChanges);
            Assert.False(reloaded.LogOutputEvents);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(saved);
            // The saved document must contain exactly one rulestates element under root.
            Assert.Equal(1, doc.SelectNodes("/root/rulestates").Count);
        }

        [Fact]
        public void AddRule_PutsTheRuleWhereFindAndSaveSeeIt()
        {
            string path = Path.Combine(Path.GetTempPath(), "EventProxyConfig-" + System.Guid.NewGuid() + ".xml");
            ProxyConfig config = Load(TestFiles.Data("EventProxyConfig.xml"));
            Rule rule = new Rule();
            rule.Id = "unarmed";
            rule.OutputEvent = config.OutputEventsList.FindById("alarm");
            rule.RuleBody = "cam2 & ! State.Armed";
            // AddRule must register the rule so that Find returns the same object and Save writes
            // it.
            config.RulesList.AddRule(rule);

            Assert.Same(rule, config.RulesList.Find("unarmed"));
            config.Save(path);
            ProxyConfig reloaded = Load(path);
            File.Delete(path);
            // The body comes back with the space between ! and State.Armed gone.
            Assert.Equal("cam2 & !State.Armed", reloaded.RulesList.Find("unarmed").RuleBody);
        }

        [Fact]
        public void Save_LeavesTheFileAsItWasWhenTheConfigurationCannotBeWritten()
        {
            string path = Path.Combine(Path.GetTempPath(), "EventProxyConfig-" + System.Guid.NewGuid() + ".xml");
            // The test works on a copy, so the data file stays intact.
            File.Copy(TestFiles.Data("EventProxyConfig.xml"), path);
            // Init is never run, so there is no rule list to write.
            ProxyConfig config = new ProxyConfig(path);

            // Save on a config whose Init never ran must throw and leave the file as it was; its
            // text is then compared with the data file.
            Assert.Throws<System.InvalidOperationException>(() => config.Save(path));
            string kept = File.ReadAllText(path);
            File.Delete(path);
            Assert.Equal(File.ReadAllText(TestFiles.Data("EventProxyConfig.xml")), kept);
        }

        [Fact]
        public void GetChangedStatesForEvent_ListsOnlyStatesWhoseValueTheEventChanges()
        {
            ProxyConfig config = Load(TestFiles.Data("EventProxyConfig.xml"));
            // The state's Id is Armed, which differs from its setter event id arm.
            RuleState armed = config.StatesList.FindById("Armed");

            // A state is listed only when the event would flip it. With IsSet false, the setter
            // arm changes it and disarm does not, and cam1 touches no state. Setting IsSet to true
            // swaps the two.
            Assert.Same(armed, Assert.Single(config.GetChangedStatesForEvent("arm")));
            Assert.Empty(config.GetChangedStatesForEvent("disarm"));
            Assert.Empty(config.GetChangedStatesForEvent("cam1"));

            armed.IsSet = true;
            Assert.Empty(config.GetChangedStatesForEvent("arm"));
            Assert.Same(armed, Assert.Single(config.GetChangedStatesForEvent("disarm")));
        }

        [Fact]
        public void GetEventForInput_MatchesTheEventTextInsideTheInput()
        {
            ProxyConfig config = Load(TestFiles.Data("EventProxyConfig.xml"));

            // An input matches an event when the event's text appears inside it, so the
            // timestamped line finds cam2, and unmatched input gives null. The disarm text finds
            // the Armed state, while a camera event or an unknown line yields no state.
            Assert.Equal("cam2", config.GetEventForInput("12:00 Motion cam2 detected").Id);
            Assert.Null(config.GetEventForInput("Door opened"));
            Assert.Equal("Armed", Assert.Single(config.GetStatesForInput("System disarmed")).Id);
            Assert.Empty(config.GetStatesForInput("Motion cam1"));
            Assert.Empty(config.GetStatesForInput("Door opened"));
        }

        [Fact]
        public void SymbolizeExpression_ReplacesSpacedOperatorWordsInEitherCase()
        {
            // Operator words are replaced when written all upper or all lower case; the mixed-case
            // And is left as it is.
            Assert.Equal("a & ( b | ! c )", Rule.SymbolizeExpression("a AND ( b OR NOT c )"));
            Assert.Equal("a & b | ! c", Rule.SymbolizeExpression("a and b or not c"));
            Assert.Equal("a And b", Rule.SymbolizeExpression("a And b"));
        }
    }
}
