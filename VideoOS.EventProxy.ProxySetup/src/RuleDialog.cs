/*
 * Creates or edits one Rule of a ProxyConfig through a form for its name, timeout, retrigger flag,
 * output event and logical expression. CreateRule or EditRule sets the mode before ShowDialog.
 * OnLoad fills the controls from the rule, or blanks them for a new one, and binds the output
 * event list. On OK the trimmed name must be non-empty and not used by another rule. FormToRule
 * then writes the controls into the rule, turns seconds into milliseconds, symbolizes the
 * expression and derives the rule's input events and states from it. A new rule joins the list
 * only when the dialog returns OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using VideoOS.EventProxy.ProxyConfiguration;

namespace VideoOS.EventProxy.ProxySetup
{
    /// <summary>
    /// Dialog that creates a Rule or edits one in place, using the output events, input events and
    /// states of the given ProxyConfig.
    /// </summary>
    public class RuleDialog : Form
    {
        /// <summary>
        /// An infinite timeout is kept as -1 second in milliseconds, as SaveSettingsToConfig keeps it.
        /// </summary>
        private const int _infiniteTimeOut = -1000;

        private ProxyConfig _config;
        /// <summary>
        /// The rule being edited; null for a new rule until FormToRule creates it on OK.
        /// </summary>
        private Rule _rule;
        private bool _isNew;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _nameTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown _timeoutNumericUpDown;
        private System.Windows.Forms.CheckBox _infiniteCheckBox;
        private System.Windows.Forms.CheckBox _retriggerCheckBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox _outputEventComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox _expressionTextBox;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button okBtn;

        //Properties
        private string RuleName
        {
            get { return _nameTextBox.Text.Trim(); }
            set { _nameTextBox.Text = value; }
        }

        /// <summary>
        /// The control is limited to 0 through 2147483, so TimeoutSeconds * 1000 is at most
        /// 2147483000 and stays within int.
        /// </summary>
        private int TimeoutSeconds
        {
            get { return (int)_timeoutNumericUpDown.Value; }
            // Setting a Value outside that range throws ArgumentOutOfRangeException.
            set { _timeoutNumericUpDown.Value = value; }
        }

        private bool Infinite
        {
            get { return _infiniteCheckBox.Checked; }
            set { _infiniteCheckBox.Checked = value; }
        }

        private bool Retrigger
        {
            get { return _retriggerCheckBox.Checked; }
            set { _retriggerCheckBox.Checked = value; }
        }

        private ConfiguredEvent OutputEvent
        {
            // Null while the combo box has no selection, which keeps OK disabled.
            get { return _outputEventComboBox.SelectedItem as ConfiguredEvent; }
            set { _outputEventComboBox.SelectedItem = value; }
        }

        private string Expression
        {
            get { return _expressionTextBox.Text.Trim(); }
            set { _expressionTextBox.Text = value; }
        }

        //Public
        internal void CreateRule(Form owner)
        {
            _isNew = true;
            // ShowDialog blocks until the dialog closes; OK follows only a passed ValidateRuleName
            // and a filled _rule.
            DialogResult result = ShowDialog(owner);
            if (result == DialogResult.OK)
            {
                _config.RulesList.Add(_rule);
            }
        }

        internal void EditRule(Form owner, Rule rule)
        {
            _isNew = false;
            _rule = rule;
            // On OK, FormToRule has already changed rule in place, and on Cancel it is untouched,
            // so the result is not needed.
            ShowDialog(owner);
        }
        //Constructor

        public RuleDialog(ProxyConfig config)
        {
            InitializeComponent();
            if (config == null)
                throw new ArgumentNullException("config");
            _config = config;
        }

        #region Event probrams

        private void okBtn_Click(object sender, System.EventArgs e)
        {
            OnOk();
        }

        private void cancelBtn_Click(object sender, System.EventArgs e)
        {
            OnCancel();
        }

        private void _control_Changed(object sender, System.EventArgs e)
        {
            EnabDisabOKButton();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
        //Privates
        private void BindOutputEvents()
        {
            // Rebinding from scratch shows the config's current output events, each labelled by
            // its DisplayText property.
            _outputEventComboBox.DataBindings.Clear();
            _outputEventComboBox.DataSource = _config.OutputEventsList;
            _outputEventComboBox.DisplayMember = "DisplayText";
            // A BindingContext of its own keeps the combo box's selection from being shared with
            // other controls bound to the same list.
            _outputEventComboBox.BindingContext = new BindingContext();
            // Set after the DataSource is in place; a new rule starts with no output event.
            OutputEvent = _rule == null ? null : _rule.OutputEvent;
        }

        private void RuleToForm()
        {
            RuleName = _rule == null ? "" : _rule.Id;
            // A negative timeout is infinite; others are milliseconds shown as whole seconds.
            Infinite = _rule != null && _rule.TimeOut < 0;
            // Infinite is read back from the check box just set, so that line must come first.
            // Example: 5500 ms shows 5 seconds by integer division, and -1000 shows Infinite with
            // 0 seconds.
            TimeoutSeconds = _rule == null || Infinite ? 0 : _rule.TimeOut / 1000;
            Retrigger = _rule != null && _rule.RetriggerTimer;
            Expression = _rule == null ? "" : _rule.SymbolizedBody;
            BindOutputEvents();
        }

        private void OnLoad()
        {
            RuleToForm();
            if (_isNew)
            {
                Text = Resources.CreateRuleCaption;
            }
            else
            {
                Text = Resources.EditRuleCaption;
            }
            EnabDisabOKButton();
        }

        private void FormToRule()
        {
            if (_rule == null)
            {
                _rule = new Rule();
            }
            _rule.Id = RuleName;
            // Example: 30 seconds is stored as 30000 ms, and a checked Infinite is stored as -1000
            // whatever number of seconds is shown.
            _rule.TimeOut = Infinite ? _infiniteTimeOut : TimeoutSeconds * 1000;
            _rule.RetriggerTimer = Retrigger;
            _rule.OutputEvent = OutputEvent;
            // AND, OR and NOT are kept as their symbols, as SaveSettingsToConfig keeps them; the
            // spaces let a leading NOT be replaced too.
            _rule.RuleBody = Rule.SymbolizeExpression(" " + Expression + " ").Trim();
            // Input events and states are derived from the body, so it must be set first.
            _rule.InputEvents = _rule.GetRuleInputEvents();
            _rule.StatesList = _rule.GetRuleStates();
        }

        private bool ValidateRuleName()
        {
            if (string.IsNullOrEmpty(RuleName))
            {
                MessageBox.Show(this, Resources.EmptyNameMessage, Text);
                _nameTextBox.Focus();
                return false;
            }

            // Matching the dialog's own rule is allowed, so an edit can keep its name.
            Rule rule = _config.RulesList.Find(RuleName);
            if (rule != null && rule != _rule)
            {
                MessageBox.Show(this, Resources.DuplicateNameMessage, Text);
                _nameTextBox.Focus();
                return false;
            }
            return true;
        }

        private void OnOk()
        {
            if (ValidateRuleName())
            {
                FormToRule();
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            // None keeps the modal dialog open so the name can be corrected.
            DialogResult = DialogResult.None;
        }

        private void OnCancel()
        {
            // Together with the button's own DialogResult of Cancel, this closes the dialog, and
            // CreateRule then adds nothing.
            DialogResult = DialogResult.Cancel;
        }

        private void EnabDisabOKButton()
        {
            // Runs on each name, expression or output event change and whenever Infinite toggles;
            // the seconds box is disabled while Infinite is checked.
            _timeoutNumericUpDown.Enabled = !Infinite;
            // Example: a name or expression of only spaces trims to empty and keeps OK disabled,
            // as does having no output event selected.
            okBtn.Enabled = RuleName.Length > 0 && OutputEvent != null && Expression.Length > 0;
        }

        #region Private Disegnator


        /// <summary>
        /// Fills the form before base.OnLoad raises the Load event, so the controls are set before
        /// the dialog first shows.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            OnLoad();
            base.OnLoad(e);
        }


        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this._nameTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._timeoutNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this._infiniteCheckBox = new System.Windows.Forms.CheckBox();
            this._retriggerCheckBox = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this._outputEventComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this._expressionTextBox = new System.Windows.Forms.TextBox();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._timeoutNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // _nameTextBox
            // 
            this._nameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._nameTextBox.Location = new System.Drawing.Point(130, 12);
            this._nameTextBox.Name = "_nameTextBox";
            this._nameTextBox.Size = new System.Drawing.Size(318, 20);
            this._nameTextBox.TabIndex = 1;
            this._nameTextBox.TextChanged += new System.EventHandler(this._control_Changed);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Timeout (seconds):";
            // 
            // _timeoutNumericUpDown
            // 
            this._timeoutNumericUpDown.Location = new System.Drawing.Point(130, 42);
            this._timeoutNumericUpDown.Maximum = new decimal(new int[] {
            2147483,
            0,
            0,
            0});
            this._timeoutNumericUpDown.Name = "_timeoutNumericUpDown";
            this._timeoutNumericUpDown.Size = new System.Drawing.Size(80, 20);
            this._timeoutNumericUpDown.TabIndex = 3;
            // 
            // _infiniteCheckBox
            // 
            this._infiniteCheckBox.AutoSize = true;
            this._infiniteCheckBox.Location = new System.Drawing.Point(225, 43);
            this._infiniteCheckBox.Name = "_infiniteCheckBox";
            this._infiniteCheckBox.TabIndex = 4;
            this._infiniteCheckBox.Text = Resources.InfiniteText;
            this._infiniteCheckBox.UseVisualStyleBackColor = true;
            this._infiniteCheckBox.CheckedChanged += new System.EventHandler(this._control_Changed);
            // 
            // _retriggerCheckBox
            // 
            this._retriggerCheckBox.AutoSize = true;
            this._retriggerCheckBox.Location = new System.Drawing.Point(130, 70);
            this._retriggerCheckBox.Name = "_retriggerCheckBox";
            this._retriggerCheckBox.TabIndex = 5;
            this._retriggerCheckBox.Text = "Restart the timer on every contributing event";
            this._retriggerCheckBox.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 101);
            this.label3.Name = "label3";
            this.label3.TabIndex = 6;
            this.label3.Text = "Output event:";
            // 
            // _outputEventComboBox
            // 
            this._outputEventComboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._outputEventComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._outputEventComboBox.FormattingEnabled = true;
            this._outputEventComboBox.Location = new System.Drawing.Point(130, 98);
            this._outputEventComboBox.Name = "_outputEventComboBox";
            this._outputEventComboBox.Size = new System.Drawing.Size(318, 21);
            this._outputEventComboBox.TabIndex = 7;
            this._outputEventComboBox.SelectedIndexChanged += new System.EventHandler(this._control_Changed);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 130);
            this.label4.Name = "label4";
            this.label4.TabIndex = 8;
            this.label4.Text = "Logical expression:";
            // 
            // _expressionTextBox
            // 
            this._expressionTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._expressionTextBox.Location = new System.Drawing.Point(130, 127);
            this._expressionTextBox.Name = "_expressionTextBox";
            this._expressionTextBox.Size = new System.Drawing.Size(318, 20);
            this._expressionTextBox.TabIndex = 9;
            this._expressionTextBox.TextChanged += new System.EventHandler(this._control_Changed);
            // 
            // okBtn
            // 
            this.okBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.okBtn.Location = new System.Drawing.Point(292, 165);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 10;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(373, 165);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 11;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // RuleDialog
            // 
            this.AcceptButton = this.okBtn;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(460, 200);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this._expressionTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._outputEventComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._retriggerCheckBox);
            this.Controls.Add(this._infiniteCheckBox);
            this.Controls.Add(this._timeoutNumericUpDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._nameTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RuleDialog";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this._timeoutNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
