/*
 * Creates or edits one ConfiguredEvent in a ProxyConfig's input or output event list through two
 * text boxes. The caller picks CreateEvent or EditEvent, which set the mode fields before
 * ShowDialog. OnLoad then copies the event into the boxes, and each keystroke re-checks whether OK
 * may be enabled. On OK the trimmed id must be non-empty and not used by another event in the
 * chosen list; only then does FormToEvent write the boxes into the event. An edited event is
 * changed in place, while a created one is added to the list after the dialog returns OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using VideoOS.EventProxy.ProxyConfiguration;

namespace VideoOS.EventProxy.ProxySetup
{
    /// <summary>
    /// Dialog that creates an input or output event or edits one in place, in the event lists of
    /// the given ProxyConfig.
    /// </summary>
    public class EventDialog : Form
    {
        private ProxyConfig _config;
        /// <summary>
        /// The event being edited; null for a new event until FormToEvent creates it on OK.
        /// </summary>
        private ConfiguredEvent _event;
        private bool _isNew;
        /// <summary>
        /// Chooses the input or output list through EventList, so it must be set before ShowDialog
        /// for loading and validation to use the right list.
        /// </summary>
        private bool _isInput;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _idTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox _textTextBox;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button okBtn;

        //Properties
        private string EventId
        {
            // The id is trimmed, so an id of only spaces counts as empty.
            get { return _idTextBox.Text.Trim(); }
            set { _idTextBox.Text = value; }
        }

        private string EventText
        {
            get { return _textTextBox.Text; }
            set { _textTextBox.Text = value; }
        }

        private ConfiguredEventList EventList
        {
            get { return _isInput ? _config.InputEventsList : _config.OutputEventsList; }
        }

        //Public
        internal void CreateEvent(Form owner, bool isInput)
        {
            _isNew = true;
            _isInput = isInput;
            // ShowDialog blocks until the dialog closes; OK comes back only after OnOk has
            // validated the id and filled _event.
            DialogResult result = ShowDialog(owner);
            if (result == DialogResult.OK)
            {
                // An edited event is changed in place by FormToEvent; a new one is added only on OK.
                EventList.Add(_event);
            }
        }

        internal void EditEvent(Form owner, ConfiguredEvent ev, bool isInput)
        {
            _isNew = false;
            _isInput = isInput;
            _event = ev;
            // The result is not needed: on OK, FormToEvent has already written into ev, and on
            // Cancel ev is untouched because nothing is written before OK.
            ShowDialog(owner);
        }
        //Constructor

        public EventDialog(ProxyConfig config)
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

        private void _textBox_TextChanged(object sender, System.EventArgs e)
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
        private void EventToForm()
        {
            // A new event starts with both boxes empty, which leaves OK disabled.
            EventId = _event == null ? "" : _event.Id;
            EventText = _event == null ? "" : _event.Text;
        }

        private void OnLoad()
        {
            EventToForm();
            if (_isNew)
            {
                Text = Resources.CreateEventCaption;
            }
            else
            {
                Text = Resources.EditEventCaption;
            }
            EnabDisabOKButton();
        }

        private void FormToEvent()
        {
            if (_event == null)
            {
                _event = new ConfiguredEvent();
            }
            _event.Id = EventId;
            _event.Text = EventText;
        }

        private bool ValidateEventId()
        {
            if (string.IsNullOrEmpty(EventId))
            {
                MessageBox.Show(this, Resources.EmptyNameMessage, Text);
                _idTextBox.Focus();
                return false;
            }

            // Matching the dialog's own event is allowed, so an edit can keep its id.
            ConfiguredEvent ev = EventList.FindById(EventId);
            if (ev != null && ev != _event)
            {
                MessageBox.Show(this, Resources.DuplicateNameMessage, Text);
                _idTextBox.Focus();
                return false;
            }
            return true;
        }

        private void OnOk()
        {
            if (ValidateEventId())
            {
                FormToEvent();
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            // None keeps the modal dialog open so the user can correct the id.
            DialogResult = DialogResult.None;
        }

        private void OnCancel()
        {
            // Together with the button's own DialogResult of Cancel, this closes the dialog, and
            // CreateEvent then adds nothing.
            DialogResult = DialogResult.Cancel;
        }

        private void EnabDisabOKButton()
        {
            // Only the id is trimmed: an id of only spaces leaves OK disabled, while a text of
            // only spaces enables it.
            okBtn.Enabled = EventId.Length > 0 && EventText.Length > 0;
        }

        #region Private Disegnator


        /// <summary>
        /// Fills the form before base.OnLoad raises the Load event, so the caption, the boxes and
        /// the OK state are set before the dialog first shows.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            OnLoad();
            base.OnLoad(e);
        }


        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this._idTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._textTextBox = new System.Windows.Forms.TextBox();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Id:";
            // 
            // _idTextBox
            // 
            this._idTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._idTextBox.Location = new System.Drawing.Point(70, 12);
            this._idTextBox.Name = "_idTextBox";
            this._idTextBox.Size = new System.Drawing.Size(278, 20);
            this._idTextBox.TabIndex = 1;
            this._idTextBox.TextChanged += new System.EventHandler(this._textBox_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Text:";
            // 
            // _textTextBox
            // 
            this._textTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._textTextBox.Location = new System.Drawing.Point(70, 41);
            this._textTextBox.Name = "_textTextBox";
            this._textTextBox.Size = new System.Drawing.Size(278, 20);
            this._textTextBox.TabIndex = 3;
            this._textTextBox.TextChanged += new System.EventHandler(this._textBox_TextChanged);
            // 
            // okBtn
            // 
            this.okBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.okBtn.Location = new System.Drawing.Point(192, 78);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 4;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(273, 78);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 5;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // EventDialog
            // 
            this.AcceptButton = this.okBtn;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(360, 113);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this._textTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._idTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EventDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
