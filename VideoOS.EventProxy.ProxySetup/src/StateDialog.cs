/*
 * Shows a modal dialog that creates or edits a RuleState in a ProxyConfig. The state has a name, a
 * low-to-high event and a high-to-low event, both picked from the config's InputEventsList, and an
 * initial-state flag. CreateState or EditState sets _isNew and _state and then shows the form;
 * loading copies the state into the controls. Pressing OK validates and, only on success, writes
 * the controls back into the state and closes. CreateState adds the new state to StatesList only
 * when the dialog returns OK, while EditState changes the passed object in place.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using VideoOS.EventProxy.ProxyConfiguration;

namespace VideoOS.EventProxy.ProxySetup
{
    public class StateDialog : Form
    {
        private ProxyConfig _config;
        /// <summary>
        /// Null while creating until FormToState builds a new RuleState on OK; during editing it is
        /// the caller's object.
        /// </summary>
        private RuleState _state;
        /// <summary>
        /// Must be set before ShowDialog, since OnLoad reads it to choose the caption.
        /// </summary>
        private bool _isNew;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _nameTexttBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox _lowToHighComboBox;
        private System.Windows.Forms.ComboBox _highToLowComboBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.CheckBox _initialStateCheckBox;

        //Properties
        private string StateName
        {
            // Trimmed, so a name of only spaces counts as empty both for validation and for
            // enabling OK.
            get { return _nameTexttBox.Text.Trim(); }
            set { _nameTexttBox.Text = value; }
        }

        private ConfiguredEvent LowToHighEvent
        {
            // The as-cast yields null when nothing is selected, which validation treats as a
            // missing event.
            get { return _lowToHighComboBox.SelectedItem as ConfiguredEvent; }
            set { _lowToHighComboBox.SelectedItem = value; }
        }

        private ConfiguredEvent HighToLowEvent
        {
            get { return _highToLowComboBox.SelectedItem as ConfiguredEvent; }
            set { _highToLowComboBox.SelectedItem = value; }
        }


        private bool InitialState
        {
            get { return _initialStateCheckBox.Checked; }
            set { _initialStateCheckBox.Checked = value; }
        }

        //Public
        internal void CreateState(Form owner)
        {
            _isNew = true;
            DialogResult result = ShowDialog(owner);
            if (result == DialogResult.OK)
            {
                // _state here is the object FormToState created, so a cancelled create leaves
                // StatesList untouched.
                _config.StatesList.Add(_state);
            }
        }

        internal void EditState(Form owner, RuleState state)
        {
            _isNew = false;
            // No list update follows because FormToState writes into this same object.
            _state = state;
            ShowDialog(owner);
        }
        //Constructor

        public StateDialog(ProxyConfig config)
        {
            //
            // Required for Windows Form Designer support
            //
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

        /// <summary>
        /// Every input change re-checks whether OK can be enabled.
        /// </summary>
        private void _nameTexttBox_TextChanged(object sender, System.EventArgs e)
        {
            EnabDisabOKButton();
        }

        private void _lowToHighComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            EnabDisabOKButton();
        }

        private void _highToLowComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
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
        private void BindEventList(ConfiguredEventList eventList, ComboBox cb)
        {
            cb.DataBindings.Clear();
            cb.DataSource = eventList;
            cb.DisplayMember = "Id";
            // A fresh BindingContext for each combo keeps them from sharing one currency position,
            // so choosing an item in one combo does not move the other, although both are bound to
            // InputEventsList.
            cb.BindingContext = new BindingContext();
        }

        private void BindLowToHighEvents()
        {
            BindEventList(_config.InputEventsList, _lowToHighComboBox);
        }

        private void BindHighToLowEvents()
        {
            BindEventList(_config.InputEventsList, _highToLowComboBox);
        }

        private void BindEvents()
        {
            BindLowToHighEvents();
            BindHighToLowEvents();
            // The lists are bound first because SelectedItem can only select items already in the
            // DataSource. For a new state both selections are null, so the combos start empty.
            ConfiguredEvent setter = _state == null ? null : _config.InputEventsList.FindById(_state.SetterId);
            ConfiguredEvent unsetter = _state == null ? null : _config.InputEventsList.FindById(_state.ResetterId);
            LowToHighEvent = setter;
            HighToLowEvent = unsetter;
        }

        private void StateToForm()
        {
            StateName = _state == null ? "" : _state.Id;
            // A new state defaults to unchecked.
            InitialState = _state != null && _state.InitialState;
            BindEvents();
        }
        private void OnLoad()
        {
            StateToForm();
            if (_isNew)
            {
                Text = Resources.CreateStateCaption;
            }
            else
            {
                Text = Resources.EditStateCaption;
            }
            // This runs after StateToForm so the button reflects the loaded values. For a new
            // state, an empty name keeps OK disabled.
            EnabDisabOKButton();
        }

        private void FormToState()
        {
            if (_state == null)
            {
                // OnOk calls this only after ValidateEvents has confirmed both events are
                // non-null, so .Id is safe to read here.
                _state = new RuleState(StateName, LowToHighEvent.Id, HighToLowEvent.Id, InitialState);
                return;
            }
            _state.Id = StateName;
            _state.SetterId = LowToHighEvent.Id;
            _state.ResetterId = HighToLowEvent.Id;
            _state.InitialState = InitialState;

        }
        private bool ValidateStateName()
        {
            if (string.IsNullOrEmpty(StateName))
            {
                MessageBox.Show(this, Resources.EmptyNameMessage, Text);
                _nameTexttBox.Focus();
                return false;
            }

            RuleState state = _config.StatesList.FindById(StateName);
            // The state != _state test lets an edited state keep its own name. Any other state
            // already using the name is rejected.
            if (state != null && state != _state)
            {
                MessageBox.Show(this, Resources.DuplicateNameMessage, Text);
                _nameTexttBox.Focus();
                return false;
            }
            // Names carrying the prefix that RuleState reserves are refused.
            if (RuleState.IsStatePrefixed(StateName))
            {
                MessageBox.Show(this, Resources.NoPrefixedName, Text);
                _nameTexttBox.Focus();
                return false;
            }

            return true;
        }

        private bool ValidateEvents()
        {
            if (LowToHighEvent == null)
            {
                MessageBox.Show(this, Resources.L2HEventEmpty, Text);
                _lowToHighComboBox.Focus();
                return false;
            }
            if (HighToLowEvent == null)
            {
                MessageBox.Show(this, Resources.H2LEventEmpty, Text);
                _highToLowComboBox.Focus();
                return false;
            }
            // The same event cannot both set and reset the state.
            if (LowToHighEvent == HighToLowEvent)
            {
                MessageBox.Show(this, Resources.SameStateEvent, Text);
                _highToLowComboBox.Focus();
                return false;
            }
            return true;
        }
        private bool ValidateData()
        {
            // Events are checked only after the name passes, so at most one message is shown.
            bool result = ValidateStateName();
            if (result)
            {
                result = ValidateEvents();
            }
            return result;
        }
        private void OnOk()
        {
            if (ValidateData())
            {
                FormToState();
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            // None keeps the modal dialog open so the user can correct the input.
            DialogResult = DialogResult.None;
        }
        private void OnCancel()
        {
            DialogResult = DialogResult.Cancel;
        }
        private void EnabDisabOKButton()
        {
            // This repeats only the emptiness checks. Duplicate and prefix names are caught when
            // OK is clicked.
            okBtn.Enabled = StateName.Length > 0 && LowToHighEvent != null && HighToLowEvent != null;
        }

        #region Private Disegnator


        protected override void OnLoad(EventArgs e)
        {
            // This runs before base.OnLoad, which raises the Load event, so handlers see filled
            // controls.
            OnLoad();
            base.OnLoad(e);
        }


        /// <summary>
        /// Designer setup: text and layout come from the form's resources, and handlers are wired
        /// for the name box, both combos and both buttons. AcceptButton maps Enter to okBtn, and
        /// CancelButton maps Escape to cancelBtn.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StateDialog));
            this.label1 = new System.Windows.Forms.Label();
            this._nameTexttBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._lowToHighComboBox = new System.Windows.Forms.ComboBox();
            this._highToLowComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this._initialStateCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _nameTexttBox
            // 
            resources.ApplyResources(this._nameTexttBox, "_nameTexttBox");
            this._nameTexttBox.Name = "_nameTexttBox";
            this._nameTexttBox.TextChanged += new System.EventHandler(this._nameTexttBox_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _lowToHighComboBox
            // 
            resources.ApplyResources(this._lowToHighComboBox, "_lowToHighComboBox");
            this._lowToHighComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._lowToHighComboBox.FormattingEnabled = true;
            this._lowToHighComboBox.Name = "_lowToHighComboBox";
            this._lowToHighComboBox.SelectedIndexChanged += new System.EventHandler(this._lowToHighComboBox_SelectedIndexChanged);
            // 
            // _highToLowComboBox
            // 
            resources.ApplyResources(this._highToLowComboBox, "_highToLowComboBox");
            this._highToLowComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._highToLowComboBox.FormattingEnabled = true;
            this._highToLowComboBox.Name = "_highToLowComboBox";
            this._highToLowComboBox.SelectedIndexChanged += new System.EventHandler(this._highToLowComboBox_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // _initialStateCheckBox
            // 
            resources.ApplyResources(this._initialStateCheckBox, "_initialStateCheckBox");
            this._initialStateCheckBox.Name = "_initialStateCheckBox";
            this._initialStateCheckBox.UseVisualStyleBackColor = true;
            // 
            // StateDialog
            // 
            this.AcceptButton = this.okBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.Controls.Add(this._initialStateCheckBox);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this._highToLowComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._lowToHighComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._nameTexttBox);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.Name = "StateDialog";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
