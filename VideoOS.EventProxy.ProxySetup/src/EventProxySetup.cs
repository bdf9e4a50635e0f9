/*
 * Runs the setup window for the event proxy. It loads a ProxyConfig, shows its communication and
 * logging settings, input and output events, rules and states in the designer's controls, and
 * writes them back on OK. Each list view row keeps its config object in Tag, so the Selected
 * properties hand the live object to the add, edit and delete helpers. Those helpers open
 * EventDialog, RuleDialog or StateDialog with the shared _config and then redraw the list from it.
 * Events and states cannot be deleted while a rule refers to them. On OK the fields and the event
 * and rule rows are copied into _config, the config is saved, and the service is restarted or
 * offered a start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using VideoOS.EventProxy.Common;
using VideoOS.EventProxy.ProxyConfiguration;

namespace VideoOS.EventProxy.ProxySetup
{
    public partial class EventProxySetup : System.Windows.Forms.Form
    {
        /// <summary>
        /// Picks which pair of config list and list view AddEvent, EditEvent and DeleteEvent work
        /// on, so one helper serves both the input side and the output side.
        /// </summary>
        public enum EventType
        {
            Input,
            Output
        }

        /// <summary>
        /// Used both for constructing ProxyConfig and for Save, so loading and saving go through
        /// the same path.
        /// </summary>
        const string _configPath = "";

        /// <summary>
        /// Replaces every occurrence of each key in Globals.OperatorsLower with its value, then
        /// does the same for Globals.OperatorsUpper. The result is what SaveSettingsToConfig stores
        /// as RuleBody when it rebuilds a rule from the text in the rules list view.
        /// </summary>
        private static string SymbolizeExpression(string expression)
        {
            string with_symbols = expression;

            // The lower table is applied in full before the upper one, so a value produced by the
            // first pass can still be matched by a key in the second.
            foreach (KeyValuePair<string, string> kvp in Globals.OperatorsLower)
                with_symbols = with_symbols.Replace(kvp.Key, kvp.Value);

            foreach (KeyValuePair<string, string> kvp in Globals.OperatorsUpper)
                with_symbols = with_symbols.Replace(kvp.Key, kvp.Value);

            return with_symbols;
        }

        /// <summary>
        /// InitializeComponent must run first, because GetSettingsFromConfig writes into the
        /// controls it creates.
        /// </summary>
        public EventProxySetup()
        {
            InitializeComponent();
            Globals.InitGlobals();

            // If Init or displaying throws, the exception is only logged and the form still opens.
            // Any control not yet filled keeps its designer default, such as port 1025 and TCP
            // checked.
            _config = new ProxyConfig(_configPath);
            try
            {
                _config.Init();
                GetSettingsFromConfig();
            }
            catch (Exception ex)
            {
                EventProxyLogger.LogException("Failed to initialize ProxyConfig", ex);
            }
        }

        /// <summary>
        /// Puts a child dialog 50 pixels right of and below this form's top-left corner. For
        /// example, with this form at (200, 100) the dialog opens at (250, 150).
        /// </summary>
        private void PlaceDialog(Form f)
        {
            f.Location = new Point(this.Left + 50, this.Top + 50);
            // WinForms honours Location only when StartPosition is Manual; without this the dialog
            // would be placed by its default start position.
            f.StartPosition = FormStartPosition.Manual;
        }

        /// <summary>
        /// get the selected object for a ListView
        /// </summary>
        /// <param name="lv">The ListView</param>
        /// <returns></returns>
        static private object GetSelectedObject(ListView lv)
        {
            // Returns the Tag of the first selected row, or null when nothing is selected. Because
            // the lists do not allow multiselect, there is at most one selected row. The Display
            // methods put the config object itself in Tag.
            object id = null;
            if (lv.SelectedItems.Count > 0)
                id = lv.SelectedItems[0].Tag;

            return id;
        }

        /// <summary>
        /// Display communication settings
        /// </summary>
        private void DisplayCommSettings()
        {
            // Reads from _config into the controls. SaveSettingsToConfig does the reverse, so any
            // field added here needs a matching line there.
            _receiveHostTxtBx.Text = _config.ReceiverHost;
            // NumericUpDown throws ArgumentOutOfRangeException for a value above its Maximum of
            // 65535. The constructor catches and logs this, and the remaining settings are then
            // not displayed.
            _receivePortNumericUpDown.Value = _config.ReceiverPort;
            // Any protocol type other than Tcp checks the UDP button.
            if (_config.ReceiverProtocoltype == ProxyProtocolType.Tcp)
                _receiverTCPRadBtn.Checked = true;
            else _receiverUDPRadBtn.Checked = true;

            _sendHostTxtBx.Text = _config.SenderHost;
            _sendPortNumericUpDown.Value = _config.SenderPort;
            if (_config.SenderProtocoltype == ProxyProtocolType.Tcp)
                _senderTCPRadBtn.Checked = true;
            else _senderUDPRadBtn.Checked = true;
        }

        /// <summary>
        /// Display log settings
        /// </summary>
        private void DisplaysLogSettings()
        {
            _logInputEventsChkBx.Checked = _config.LogInputEvents;
            _logOutputEventsChkBx.Checked = _config.LogOutputEvents;
            _logRuleEngineChkBx.Checked = _config.LogRuleEngineChanges;
            _logStateChangeCheckBox.Checked = _config.LogStateChanges;
        }

        /// <summary>
        /// Display input or output events
        /// </summary>
        static private void DisplayEvents(ConfiguredEventList events, ListView lv)
        {
            // Rebuilds the whole list rather than updating single rows. Column 0 holds the Id and
            // column 1 the Text, which is the layout SaveSettingsToConfig reads back through
            // SubItems[1].
            lv.SuspendLayout();
            lv.Items.Clear();
            foreach (ConfiguredEvent ev in events)
            {
                ListViewItem li = new ListViewItem();
                li.Text = ev.Id;
                ListViewItem.ListViewSubItem si = new ListViewItem.ListViewSubItem();
                si.Text = ev.Text;
                li.SubItems.Add(si);
                // Tag holds the ConfiguredEvent from the config list itself, so a later edit or
                // delete acts on the config entry and not on a copy of the row.
                li.Tag = ev;
                lv.Items.Add(li);
            }
            lv.ResumeLayout();
        }

        /// <summary>
        /// Display states
        /// </summary>
        private void DisplayStates()
        {
            // Each row shows Id, SetterId, ResetterId, and a padded X when InitialState is true.
            // Unlike events and rules, states are never read back from these rows; StatesList is
            // changed directly by the state dialog and DeleteState.
            _statesListView.SuspendLayout();
            _statesListView.Items.Clear();
            foreach (ProxyConfiguration.RuleState rs in _config.StatesList)
            {
                ListViewItem li = new ListViewItem();
                li.Text = rs.Id;
                li.Tag = rs;
                li.SubItems.Add(rs.SetterId);
                li.SubItems.Add(rs.ResetterId);
                li.SubItems.Add((rs.InitialState ? "       X" : ""));
                _statesListView.Items.Add(li);
            }
            _statesListView.ResumeLayout();
        }

        /// <summary>
        /// Display rules
        /// </summary>
        private void DisplayRules()
        {
            // Builds five columns: Id, timeout in seconds, retrigger flag, output event as "Id
            // (Text)", and the symbolized body. SaveSettingsToConfig parses each column back by
            // index, so this order and these formats must stay in step with it.
            _RulesLstVw.SuspendLayout();

            // clear existing
            _RulesLstVw.Items.Clear();

            foreach (ProxyConfiguration.Rule r in _config.RulesList)
            {
                ListViewItem li = new ListViewItem();
                li.Text = r.Id;
                ListViewItem.ListViewSubItem si = new ListViewItem.ListViewSubItem();
                // A stored timeout in milliseconds becomes whole seconds. For example, 5000
                // becomes 5. Any negative value is kept as it is and shown as the infinite text on
                // the next line.
                int to = r.TimeOut < 0 ? r.TimeOut : r.TimeOut / 1000;
                si.Text = to >= 0 ? to.ToString() : Resources.InfiniteText;
                li.SubItems.Add(si);
                si = new ListViewItem.ListViewSubItem();
                // bool.ToString gives "True" or "False", which Convert.ToBoolean parses back when
                // saving.
                si.Text = r.RetriggerTimer.ToString();
                li.SubItems.Add(si);
                si = new ListViewItem.ListViewSubItem();
                // Saving splits this text at the first "(" to recover the output event Id. For
                // example, "Alarm1 (Door open)" yields "Alarm1".
                si.Text = r.OutputEvent.Id + " (" + r.OutputEvent.Text + ")";
                li.SubItems.Add(si);
                si = new ListViewItem.ListViewSubItem();
                si.Text = r.SymbolizedBody;
                li.SubItems.Add(si);
                li.Tag = r;
                _RulesLstVw.Items.Add(li);
            }

            _RulesLstVw.ResumeLayout();
        }

        /// <summary>
        /// Get the settings from config and display them
        /// </summary>
        private void GetSettingsFromConfig()
        {
            // Called only from the constructor. It fills every tab from _config in one pass.
            DisplayCommSettings();
            DisplaysLogSettings();

            DisplayEvents(_config.InputEventsList, _inputEventsLstVw);
            DisplayEvents(_config.OutputEventsList, _outputEventsLstVw);
            DisplayRules();
            DisplayStates();
        }

        /// <summary>
        /// Determines whether we are able to click on edit and delete buttons
        /// </summary>
        /// <param name="lv"></param>
        /// <param name="buttons"></param>
        void SetButtonsState(ListView lv, params Button[] buttons)
        {
            // Enables all the given buttons when the list has a selection and disables them all
            // otherwise. A null SelectedIndices counts as no selection.
            bool bfEnabled = (lv.SelectedIndices != null) ? lv.SelectedIndices.Count > 0 : false;
            foreach (Button b in buttons)
                b.Enabled = bfEnabled;        
        }

        #region Input events

        /// <summary>
        /// Keyboard Insert in the input list also arrives here, through inputEventsLstVw_KeyUp.
        /// </summary>
        private void addInputEventBtn_Click(object sender, EventArgs e)
        {
            AddEvent(EventType.Input);
        }

        /// <summary>
        /// Does nothing when no row is selected. F2 and double-click both route through here.
        /// </summary>
        private void editInputEvent_Click(object sender, EventArgs e)
        {
            ConfiguredEvent inpEvent = SelectedInputEvent;
            if (inpEvent != null)
                EditEvent(EventType.Input, inpEvent);
        }

        /// <summary>
        /// Determine if input event can be deleted
        /// </summary>
        /// <returns></returns>
        bool MayDeleteInputEvent(ConfiguredEvent ev)
        {
            // MUST NOT delete inputs that are used by rules
            bool bfMayDelete = true;
            // Matches by Id through each rule's InputEvents. Any rule whose input list holds this
            // Id blocks the delete, and the loop stops at the first such rule.
            string id = ev.Id;
            foreach (Rule r in _config.RulesList)
            {
                if (r.InputEvents.FindById(id) != null)
                {
                    bfMayDelete = false;
                    break;
                }
            }

            return bfMayDelete;
        }

        /// <summary>
        /// Shared by the delete button and the Delete key. It checks that a row is selected and
        /// that no rule uses the event before removing it.
        /// </summary>
        private void DeleteInputEvent()
        {
            ConfiguredEvent inpEvent = SelectedInputEvent;
            if (inpEvent == null)
                return;
            // MUST NOT delete inputs that are used by rules
            if (!MayDeleteInputEvent(inpEvent))
            {
                MessageBox.Show(this,
                                "Input event may not be deleted because it is used by one or more rules",
                                this.Text);
                return;
            }

            DeleteEvent(inpEvent, EventType.Input);
        }

        #endregion // input events

        #region Output events

        /// <summary>
        /// Determine if output event can be deleted
        /// </summary>
        /// <returns></returns>
        bool MayDeleteOutputEvent(ConfiguredEvent ev)
        {
            // MUST NOT delete an output that is used by a rule
            bool bfMayDelete = true;
            foreach (Rule r in _config.RulesList)
            {
                // Output events are matched with == against each rule's OutputEvent, not by Id as
                // inputs are.
                if (r.OutputEvent == ev)
                {
                    bfMayDelete = false;
                    break;
                }
            }
            return bfMayDelete;
        }

        private void DeleteOutputEvent()
        {
            ConfiguredEvent outEvent = SelectedOutputEvent;
            if (outEvent == null)
                return;
            // MUST NOT delete outputs that are used by rules
            if (!MayDeleteOutputEvent(outEvent))
            {
                MessageBox.Show(this,
                                "Output event may not be deleted because it is used by one or more rules",
                                this.Text);
                return;
            }

            // Re-reads the selection instead of reusing outEvent. Nothing in between changes the
            // selection, so it is the same event.
            DeleteEvent(this.SelectedOutputEvent, EventType.Output);
        }

        /// <summary>
        /// Delete removes, Insert adds and F2 edits the selected input event. The handlers are
        /// called with null sender and args, which they do not use.
        /// </summary>
        private void inputEventsLstVw_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                DeleteInputEvent();
            else if (e.KeyCode == Keys.Insert)
                addInputEventBtn_Click(null, null);
            else if (e.KeyCode == Keys.F2)
                editInputEvent_Click(null, null);
        }

        #endregion // output events

        #region event handling

        private void addOutputEventBtn_Click(object sender, EventArgs e)
        {
            AddEvent(EventType.Output);
        }

        /// <summary>
        /// Add an input or output event
        /// </summary>
        /// <param name="type"></param>
        private void AddEvent(EventType type)
        {
            // The dialog gets the shared _config and is shown modally by CreateEvent. Its
            // DialogResult is read only after it closes.
            EventDialog ed = new EventDialog(_config);
            PlaceDialog(ed);
            ed.CreateEvent(this, type == EventType.Input);
            // The list is redrawn from the config only when the dialog ends with OK. Any other
            // result leaves the view as it was.
            if (ed.DialogResult == DialogResult.OK)
            {
                ListView lv = type == EventType.Input ? _inputEventsLstVw : _outputEventsLstVw;
                ConfiguredEventList events = type == EventType.Input ? _config.InputEventsList : _config.OutputEventsList;
                DisplayEvents(events, lv);
            }
        }

        /// <summary>
        /// Edit an input or output event
        /// </summary>
        /// <param name="type"></param>
        private void EditEvent(EventType type, ConfiguredEvent ev)
        {
            // The callers already check for null; this guard keeps the helper usable with no
            // selection as well.
            if (ev != null)
            {
                EventDialog ed = new EventDialog(_config);
                PlaceDialog(ed);
                ed.EditEvent(this, ev, type == EventType.Input);
                if (ed.DialogResult == DialogResult.OK)
                {
                    ListView lv = type == EventType.Input ? _inputEventsLstVw : _outputEventsLstVw;
                    ConfiguredEventList events = type == EventType.Input ? _config.InputEventsList : _config.OutputEventsList;
                    DisplayEvents(events, lv);
                }
            }
        }

        /// <summary>
        /// Delete an input or output event
        /// </summary>
        /// <param name="type"></param>
        private void DeleteEvent(ConfiguredEvent ev, EventType type)
        {
            if (ev != null)
            {
                ConfiguredEventList l = type == EventType.Input ? _config.InputEventsList : _config.OutputEventsList;
                ListView lv = type == EventType.Input ? _inputEventsLstVw : _outputEventsLstVw;
                // Removes the event from the config list first and then redraws the view from that
                // list, so the view and the config stay in step.
                l.Remove(ev);
                DisplayEvents(l, lv);
            }
        }

        /// <summary>
        /// Rules are redrawn only on OK. RuleDialog works on the same _config, so the redraw picks
        /// up whatever it changed.
        /// </summary>
        private void AddRule()
        {
            RuleDialog rd = new RuleDialog(_config);
            PlaceDialog(rd);
            rd.CreateRule(this);

            if (rd.DialogResult == DialogResult.OK)
                DisplayRules();
        }

        private void EditRule(Rule rule)
        {
            if (rule != null)
            {
                RuleDialog rd = new RuleDialog(_config);
                PlaceDialog(rd);
                rd.EditRule(this, rule);

                if (rd.DialogResult == DialogResult.OK)
                    DisplayRules();
            }
        }

        private void DeleteRule(Rule rule)
        {
            if (rule != null)
            {
                // The rule is removed without any check, because nothing in this form depends on a
                // rule.
                _config.RulesList.Remove(rule);
                DisplayRules();
            }
        }

        /// <summary>
        /// Delete, Insert and F2 map to delete, add and edit, the same as for the input list.
        /// </summary>
        private void outputEventsLstVw_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                DeleteOutputEvent();
            else if (e.KeyCode == Keys.Insert)
                addOutputEventBtn_Click(null, null);
            else if (e.KeyCode == Keys.F2)
                editOutputEvent_Click(null, null);
        }

        private void editOutputEvent_Click(object sender, EventArgs e)
        {
            ConfiguredEvent outEvent = SelectedOutputEvent;
            if (outEvent != null)
                EditEvent(EventType.Output, outEvent);
        }

        #endregion  // event handling

        #region Button handling
        /// <summary>
        /// Each Selected property casts the selected row's Tag with as. It yields null when nothing
        /// is selected or the Tag is of another type, and every caller checks for that null.
        /// </summary>
        private ConfiguredEvent SelectedInputEvent
        {
            get { return GetSelectedObject(_inputEventsLstVw) as ConfiguredEvent; }
        }
        private ConfiguredEvent SelectedOutputEvent
        {
            get { return GetSelectedObject(_outputEventsLstVw) as ConfiguredEvent; }
        }

        private RuleState SelectedState
        {
            get { return GetSelectedObject(_statesListView) as RuleState; }
        }

        private Rule SelectedRule
        {
            get { return GetSelectedObject(_RulesLstVw) as Rule; }
        }

        #endregion // button handling

        #region ServiceMethods
        private static void StartService()
        {
            try
            {
                // The service name comes from EventProxydefinitions. Disposing the controller
                // closes only this handle and leaves the service running.
                using (ServiceController sc = new ServiceController(EventProxydefinitions.EventProxyServiceName))
                {
                    // Stop returns without waiting, so this call is what makes a restart wait
                    // until the service has stopped. It waits up to 20 seconds, as a failed stop
                    // never reaches Stopped; the timeout is logged below and no start is made. It
                    // returns at once when the service is already stopped.
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 20));
                    sc.Start();
                }
            }
            catch (Exception x)
            {
                EventProxyLogger.LogException("StartService", x);
            }
        }

        private static void StopService()
        {
            try
            {
                using (ServiceController sc = new ServiceController(EventProxydefinitions.EventProxyServiceName))
                {
                    // Stop only sends the request. The restart depends on StartService waiting for
                    // the Stopped status afterwards.
                    sc.Stop();
                }
            }
            catch (Exception x)
            {
                EventProxyLogger.LogException("StopService", x);
            }
        }

        /// <summary>
        /// StartPending counts as running, so a service that is still starting is restarted rather
        /// than offered a start. Any error, such as a missing service, is logged and yields false.
        /// </summary>
        private static bool IsServiceRunning()
        {
            bool bfRunning = false;
            try
            {
                using (ServiceController sc = new ServiceController(EventProxydefinitions.EventProxyServiceName))
                {
                    // Status is read twice through the same controller, so both checks see the
                    // value cached at the first read unless Refresh is called.
                    if (sc.Status == ServiceControllerStatus.Running ||
                       sc.Status == ServiceControllerStatus.StartPending)
                        bfRunning = true;
                }
            }
            catch (Exception x)
            {
                EventProxyLogger.LogException("IsServiceRunning", x);
            }

            return bfRunning;
        }
        #endregion ServiceMethods

        #region Save

        private void okBtn_Click(object sender, EventArgs e)
        {
            string message = "";
            // Ports from 1025 to 65535 pass, so 1024 fails and 1025 passes. All the problems found
            // are collected into one message instead of stopping at the first.
            if(_receivePortNumericUpDown.Value < 1025 || _receivePortNumericUpDown.Value > 65535)
                message += Resources.InvalidReceiverPort + Environment.NewLine;

            if (_sendPortNumericUpDown.Value < 1025 || _sendPortNumericUpDown.Value > 65535)
                message += Resources.InvalidSenderPort + Environment.NewLine;

            // A sender host made only of spaces counts as empty after Trim. The receiver host is
            // not checked.
            if (_sendHostTxtBx.Text.Trim().Length < 1)
                message += Resources.NoSenderHost + Environment.NewLine;

            // Counts rows in the rules view, which are what SaveSettingsToConfig turns into rules.
            if (_RulesLstVw.Items.Count < 1)
                message += Resources.NoRules + Environment.NewLine;

            DialogResult dlgRes;
            // With problems found, Yes saves anyway and No returns to the form with nothing saved.
            // With none, saving goes ahead without asking.
            if (message.Length > 0)
            {
                message += Resources.WantToClose + Environment.NewLine;
                dlgRes = MessageBox.Show(message, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }
            else
                dlgRes = DialogResult.Yes;

            if (DialogResult.Yes == dlgRes)
            {
                // Save data
                SaveSettingsToConfig();
                try
                {
                    // Save runs only after SaveSettingsToConfig has copied the controls into
                    // _config. The service is touched only if Save succeeds, because both calls
                    // share this try block.
                    _config.Save(_configPath);
                    RestartServiceIfNecessary();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message);
                }
                // The form closes even after a save error, once the error message has been
                // dismissed.
                Close();
            }
        }

        private void RestartServiceIfNecessary()
        {
            // A running service is stopped and started so it picks up the saved file. A stopped
            // one is only started if the user agrees.
            if (IsServiceRunning())
            {
                StopService();
                StartService();
            }
            else
            {
                DialogResult dlgRes = MessageBox.Show("The Event Proxy service is currently not running." + Environment.NewLine +
                    "Do you want to start it now?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dlgRes == DialogResult.Yes)
                    StartService();
            }
        }

        /// <summary>
        /// Put all dialog data into config
        /// </summary>
        private void SaveSettingsToConfig()
        {
            // Communication
            _config.ReceiverHost = _receiveHostTxtBx.Text;
            // The cast is exact because the NumericUpDown holds whole numbers from the designer's
            // integer settings.
            _config.ReceiverPort = (int)_receivePortNumericUpDown.Value;
            if (_receiverTCPRadBtn.Checked)
                _config.ReceiverProtocoltype = ProxyProtocolType.Tcp;
            else
                _config.ReceiverProtocoltype = ProxyProtocolType.Udp;

            _config.SenderHost = _sendHostTxtBx.Text;
            _config.SenderPort = (int)_sendPortNumericUpDown.Value;
            if (_senderTCPRadBtn.Checked)
                _config.SenderProtocoltype = ProxyProtocolType.Tcp;
            else
                _config.SenderProtocoltype = ProxyProtocolType.Udp;

            // Log all
            _config.LogInputEvents = _logInputEventsChkBx.Checked;
            _config.LogOutputEvents = _logOutputEventsChkBx.Checked;
            _config.LogRuleEngineChanges = _logRuleEngineChkBx.Checked;
            _config.LogStateChanges = _logStateChangeCheckBox.Checked;

            // Input events
            _config.InputEventsList.Clear();
            foreach (ListViewItem li in _inputEventsLstVw.Items)
            {
                ConfiguredEvent ev = new ConfiguredEvent();
                ev.Id = li.Text;
                ev.Text = li.SubItems[1].Text;
                _config.InputEventsList.Add(ev);
            }

            // Output events
            _config.OutputEventsList.Clear();
            foreach (ListViewItem li in _outputEventsLstVw.Items)
            {
                ConfiguredEvent ev = new ConfiguredEvent();
                ev.Id = li.Text;
                ev.Text = li.SubItems[1].Text;
                _config.OutputEventsList.Add(ev);
            }

            // Rules
            _config.RulesList.Clear();
            foreach (ListViewItem li in _RulesLstVw.Items)
            {
                Rule r = new Rule();
                r.Id = li.Text;

                string tout = li.SubItems[1].Text;
                // Round trip for timeouts: a stored -1 shows the infinite text, is read back as
                // "-1" and saved as -1000. Another example is 5000 shown as "5" and saved as 5000.
                if (tout == Resources.InfiniteText)
                    tout = "-1";

                r.TimeOut = (int)(Convert.ToDouble(tout) * 1000);
                r.RetriggerTimer = Convert.ToBoolean(li.SubItems[2].Text);

                ConfiguredEvent ev = new ConfiguredEvent();
                string oevid = li.SubItems[3].Text;
                // Takes the text before the first "(" and trims it. A row without "(" would make
                // IndexOf return -1 and Substring throw.
                ev.Id = oevid.Substring(0, oevid.IndexOf("(")).Trim();
                // The Text comes from the rebuilt output list by matching Id. When no Id matches,
                // Text stays unset.
                foreach (ConfiguredEvent confev in _config.OutputEventsList)
                {
                    if (confev.Id == ev.Id)
                    {
                        ev.Text = confev.Text;
                        break;
                    }
                }

                r.OutputEvent = ev;
                // Runs the displayed symbolized body through SymbolizeExpression to produce the
                // stored RuleBody.
                r.RuleBody = SymbolizeExpression(li.SubItems[4].Text);
                // InputEvents and StatesList are filled from GetRuleInputEvents and GetRuleStates,
                // which are called after RuleBody is set. StatesList is cleared first so entries
                // are not added twice.
                r.InputEvents = r.GetRuleInputEvents();
                r.StatesList.Clear();
                r.StatesList.AddRange(r.GetRuleStates());
                _config.RulesList.Add(r);
            }


        }
        #endregion // Save


        #region New rule/state handling

        private void addRuleBtn_Click(object sender, EventArgs e)
        {
            AddRule();
        }

        private void editRuleBtn_Click(object sender, EventArgs e)
        {
            EditRule(this.SelectedRule);
        }

        /// <summary>
        /// Closes without calling SaveSettingsToConfig or Save, so changes made in the form are not
        /// written to the file.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void DeleteRule()
        {
            DeleteRule(this.SelectedRule);
        }

        /// <summary>
        /// Delete, Insert and F2 map to delete, add and edit, the same as for the event lists.
        /// </summary>
        private void RulesLstVw_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                DeleteRule();
            else if (e.KeyCode == Keys.Insert)
                addRuleBtn_Click(null, null);
            else if (e.KeyCode == Keys.F2)
                editRuleBtn_Click(null, null);
        }

        private void _inputEventsLstVw_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The selection check keeps a double-click on empty space from opening the edit
            // dialog.
            if (_inputEventsLstVw.SelectedItems.Count > 0)
                editInputEvent_Click(null, null);
        }

        private void _outputEventsLstVw_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (_outputEventsLstVw.SelectedItems.Count > 0)
                editOutputEvent_Click(null, null);
        }

        private void _RulesLstVw_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (_RulesLstVw.SelectedItems.Count > 0)
                editRuleBtn_Click(null, null);
        }

		#endregion
		#region New states

		private void _deleteInputEventButton_Click(object sender, EventArgs e)
		{
			DeleteInputEvent();
		}

		private void _deleteOutputEventButton_Click(object sender, EventArgs e)
		{
			DeleteOutputEvent();
		}

		private void _deleteRuleButton_Click(object sender, EventArgs e)
		{
			DeleteRule();
		}

        /// <summary>
        /// The list is redrawn whatever the dialog returns. Any exception from the dialog is shown
        /// to the user instead of being logged.
        /// </summary>
        private void CreateState()
        {
            try
            {
                StateDialog sd = new StateDialog(_config);
                PlaceDialog(sd);
                sd.CreateState(this);
                DisplayStates();
            }
            catch (Exception x)
            {
                MessageBox.Show(this, x.Message, this.Text);
            }
        }

        /// <summary>
        /// Does nothing without a selection. Otherwise it edits the live RuleState and then redraws
        /// the list.
        /// </summary>
        private void EditState()
        {
            try
            {
                RuleState rs = this.SelectedState;
                if (rs != null)
                {
                    StateDialog sd = new StateDialog(_config);
                    PlaceDialog(sd);
                    sd.EditState(this, rs);
                    DisplayStates();
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(this, x.Message, this.Text);
            }
        }

        /// <summary>
        /// A state is removed from _config.StatesList only when no rule's StatesList holds its Id.
        /// </summary>
        private void DeleteState()
        {
            try
            {
                RuleState state = this.SelectedState;
                if (state != null)
                {
                    // MUST NOT delete state that is used by a rule
                    if (!MayDeleteState(state))
                        MessageBox.Show(this,
                                        "State may not be deleted because it is used by one or nore rules",
                                        this.Text);
                    else
                    {
                        _config.StatesList.Remove(state);
                        DisplayStates();
                    }
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(this, x.Message, this.Text);
            }
        }

        /// <summary>
        /// Determine if state can be deleted
        /// </summary>
        /// <returns></returns>
        bool MayDeleteState(RuleState state)
        {
            // Matches by Id, and the loop stops at the first rule that uses the state.
            bool bfMayDelete = true;
            string id = state.Id;
            foreach (Rule r in _config.RulesList)
            {
                if (r.StatesList.FindById(id) != null)
                {
                    bfMayDelete = false;
                    break;
                }
            }

            return bfMayDelete;
        }

		#endregion

        private void _addStateButton_Click(object sender, EventArgs e)
        {
            CreateState();
        }

        private void _editStateButton_Click(object sender, EventArgs e)
        {
            EditState();
        }

        private void _deleteStateButton_Click(object sender, EventArgs e)
        {
            DeleteState();
        }

        /// <summary>
        /// Delete, Insert and F2 map to delete, create and edit, the same as for the other lists.
        /// </summary>
        private void _statesListView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                DeleteState();
            else if (e.KeyCode == Keys.Insert)
                CreateState();
            else if (e.KeyCode == Keys.F2)
                EditState();
        }

        /// <summary>
        /// No selection check is needed here, because EditState ignores a null selection.
        /// </summary>
        private void _statesListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            EditState();
        }

        private void EventProxySetup_ResizeEnd(object sender, EventArgs e)
        {
            // Shows the form's width and height after each resize, for example "800,600".
            _sizeLabel.Text = string.Format("{0},{1}", this.Width, this.Height);
        }

        private void _inputEventsLstVw_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetButtonsState(_inputEventsLstVw, editInputEventBtn, _deleteInputEventButton);
        }

        private void _outputEventsLstVw_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetButtonsState(_outputEventsLstVw, editOutputEventBtn, _deleteOutputEventButton);
        }

        private void _statesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetButtonsState(_statesListView, _editStateButton, _deleteStateButton);
        }

        private void _RulesLstVw_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetButtonsState(_RulesLstVw, editRuleBtn, _deleteRuleButton);
        }

        /// <summary>
        /// The handlers are run once at load so the edit and delete buttons start in the right
        /// state. With no row selected yet, all eight start disabled.
        /// </summary>
        private void EventProxySetup_Load(object sender, EventArgs e)
        {
            _inputEventsLstVw_SelectedIndexChanged(_inputEventsLstVw, new EventArgs());
            _outputEventsLstVw_SelectedIndexChanged(_outputEventsLstVw, new EventArgs());
            _statesListView_SelectedIndexChanged(_statesListView, new EventArgs());
            _RulesLstVw_SelectedIndexChanged(_RulesLstVw, new EventArgs());
        }
	}
}
