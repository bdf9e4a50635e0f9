/*
 * Drives the setup form and its event, rule and state dialogs without showing them, through
 * Private, which gets, sets and calls their members by name. Each test starts from a config loaded
 * from the shared test data. The checks cover which inputs enable each dialog's OK button, how a
 * dialog writes back into its event, rule or state object, and what the setup form saves after its
 * controls are changed.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VideoOS.EventProxy.ProxyConfiguration;
using VideoOS.EventProxy.ProxySetup;
using Xunit;

namespace VideoOS.Tests
{
    public class ProxySetupTests
    {
        private static ProxyConfig Load()
        {
            ProxyConfig config = new ProxyConfig(TestFiles.Data("EventProxyConfig.xml"));
            config.Init();
            return config;
        }

        /// <summary>
        /// Tests read the OK button's Enabled flag to see whether the dialog accepts its current
        /// input.
        /// </summary>
        private static bool OkEnabled(Form dialog)
        {
            return ((Button)Private.Get(dialog, "okBtn")).Enabled;
        }

        [Fact]
        public void Setup_SavesWhatItShows()
        {
            // EventProxySetup takes no path, so the test data is first copied next to the
            // ProxyConfig assembly, overwriting any file there. The assertions below expect the
            // form to have started from that content.
            string programConfig = Path.Combine(Path.GetDirectoryName(typeof(ProxyConfig).Assembly.Location), "EventProxyConfig.xml");
            File.Copy(TestFiles.Data("EventProxyConfig.xml"), programConfig, true);
            // The config is saved to a temp file, which is reloaded and then deleted.
            string saved = Path.GetTempFileName();

            using (EventProxySetup setup = new EventProxySetup())
            {
                ((NumericUpDown)Private.Get(setup, "_sendPortNumericUpDown")).Value = 6001;
                ((RadioButton)Private.Get(setup, "_receiverTCPRadBtn")).Checked = true;
                // SaveSettingsToConfig moves the control values into _config, and only after that
                // call does Save write them.
                Private.Call(setup, "SaveSettingsToConfig");
                ((ProxyConfig)Private.Get(setup, "_config")).Save(saved);
            }
            ProxyConfig reloaded = new ProxyConfig(saved);
            reloaded.Init();
            File.Delete(saved);

            // Events, states and rules the form did not touch must come through unchanged and in
            // order.
            Assert.Equal(new[] { "cam1", "cam2", "arm", "disarm" }, reloaded.InputEventsList.Select(e => e.Id));
            Assert.Equal("Motion on both cameras", reloaded.OutputEventsList.FindById("both").Text);
            Assert.Equal("Armed", Assert.Single(reloaded.StatesList).Id);
            Assert.Equal(new[] { 5000, -1000 }, reloaded.RulesList.Select(r => r.TimeOut));
            Assert.Equal(new[] { false, true }, reloaded.RulesList.Select(r => r.RetriggerTimer));
            Assert.Equal(new[] { "Alarm cam1", "Motion on both cameras" }, reloaded.RulesList.Select(r => r.OutputEvent.Text));
            // Unlike a plain Save after Init, the bodies come back in symbol form. The changed
            // port and receiver protocol replace the file's values, while SenderHost keeps its
            // own.
            Assert.Equal(new[] { "cam1 & State.Armed", "cam1 & cam2" }, reloaded.RulesList.Select(r => r.RuleBody));
            Assert.Equal(ProxyProtocolType.Tcp, reloaded.ReceiverProtocoltype);
            Assert.Equal(6001, reloaded.SenderPort);
            Assert.Equal("127.0.0.1", reloaded.SenderHost);
        }

        [Fact]
        public void EventDialog_NeedsIdAndText_AndEditsInPlace()
        {
            ProxyConfig config = Load();
            ConfiguredEvent cam2 = config.InputEventsList.FindById("cam2");
            using (EventDialog dialog = new EventDialog(config))
            {
                // The dialog edits cam2 itself. OnLoad fills the fields from it, and clearing
                // EventText disables OK.
                Private.Set(dialog, "_isInput", true);
                Private.Set(dialog, "_event", cam2);
                Private.Call(dialog, "OnLoad");
                Assert.True(OkEnabled(dialog));
                Private.Set(dialog, "EventText", "");
                Assert.False(OkEnabled(dialog));

                // FormToEvent writes into the existing object and trims the spaces around the id,
                // so the list still holds cam2 at index 1 with the new values.
                Private.Set(dialog, "EventId", " door ");
                Private.Set(dialog, "EventText", "Door opened");
                Private.Call(dialog, "FormToEvent");
            }
            Assert.Same(cam2, config.InputEventsList[1]);
            Assert.Equal("door (Door opened)", cam2.DisplayText);
        }

        [Fact]
        public void RuleDialog_KeepsTimeoutInMilliseconds_AndDerivesTheBody()
        {
            ProxyConfig config = Load();
            using (RuleDialog dialog = new RuleDialog(config))
            {
                Private.Call(dialog, "OnLoad");
                Private.Set(dialog, "RuleName", "night");
                Private.Set(dialog, "Expression", "NOT State.Armed AND cam2");
                // Without an output event, OK stays disabled even when a name and an expression
                // are given.
                Assert.False(OkEnabled(dialog));
                Private.Set(dialog, "OutputEvent", config.OutputEventsList.FindById("both"));
                Assert.True(OkEnabled(dialog));

                // The dialog shows seconds and stores milliseconds, so 7 becomes 7000. The
                // expression is symbolized, and from it the rule derives cam2 as its only input
                // event and Armed as its only state.
                Private.Set(dialog, "TimeoutSeconds", 7);
                Private.Call(dialog, "FormToRule");
                Rule rule = (Rule)Private.Get(dialog, "_rule");
                Assert.Equal(7000, rule.TimeOut);
                Assert.Equal("! State.Armed & cam2", rule.RuleBody);
                Assert.Equal("cam2", Assert.Single(rule.InputEvents).Id);
                Assert.Equal("Armed", Assert.Single(rule.StatesList).Id);

                // Infinite stores -1000, which is -1 second times 1000, and EffectiveTimeout must
                // equal what GetEffectiveTimeout makes of -1.
                Private.Set(dialog, "Infinite", true);
                Private.Call(dialog, "FormToRule");
                Assert.Equal(-1000, rule.TimeOut);
                Assert.Equal(Rule.GetEffectiveTimeout(-1), rule.EffectiveTimeout);
            }
        }

        [Fact]
        public void StateDialog_NeedsBothEvents_AndBuildsTheState()
        {
            ProxyConfig config = Load();
            using (StateDialog dialog = new StateDialog(config))
            {
                // OK needs a name plus both the setting and the resetting event. LowToHighEvent
                // becomes SetterId, HighToLowEvent becomes ResetterId, and the new state starts
                // unset.
                Private.Call(dialog, "OnLoad");
                Private.Set(dialog, "StateName", "Day");
                Private.Set(dialog, "LowToHighEvent", config.InputEventsList.FindById("cam1"));
                Assert.False(OkEnabled(dialog));
                Private.Set(dialog, "HighToLowEvent", config.InputEventsList.FindById("cam2"));
                Assert.True(OkEnabled(dialog));

                Private.Call(dialog, "FormToState");
                RuleState state = (RuleState)Private.Get(dialog, "_state");
                Assert.Equal("cam1", state.SetterId);
                Assert.Equal("cam2", state.ResetterId);
                Assert.False(state.IsSet);
            }
        }
    }
}
