using System.Windows.Forms;

namespace VideoOS.EventProxy.ProxySetup
{
    partial class EventProxySetup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventProxySetup));
            this.inputEventgrpBox = new System.Windows.Forms.GroupBox();
            this._deleteInputEventButton = new System.Windows.Forms.Button();
            this.editInputEventBtn = new System.Windows.Forms.Button();
            this._inputEventsLstVw = new System.Windows.Forms.ListView();
            this.id = new System.Windows.Forms.ColumnHeader();
            this.text = new System.Windows.Forms.ColumnHeader();
            this.addInputEventBtn = new System.Windows.Forms.Button();
            this.outputEventGrpBox = new System.Windows.Forms.GroupBox();
            this._deleteOutputEventButton = new System.Windows.Forms.Button();
            this.editOutputEventBtn = new System.Windows.Forms.Button();
            this._outputEventsLstVw = new System.Windows.Forms.ListView();
            this.outId = new System.Windows.Forms.ColumnHeader();
            this.outText = new System.Windows.Forms.ColumnHeader();
            this.addOutputEventBtn = new System.Windows.Forms.Button();
            this.rulesGrpBox = new System.Windows.Forms.GroupBox();
            this._deleteRuleButton = new System.Windows.Forms.Button();
            this.editRuleBtn = new System.Windows.Forms.Button();
            this._RulesLstVw = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.addRuleBtn = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this._mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this._topSplitContainer = new System.Windows.Forms.SplitContainer();
            this._eventsSplitContainer = new System.Windows.Forms.SplitContainer();
            this._statesGroupBox = new System.Windows.Forms.GroupBox();
            this._statesListView = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this._deleteStateButton = new System.Windows.Forms.Button();
            this._editStateButton = new System.Windows.Forms.Button();
            this._addStateButton = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this._logStateChangeCheckBox = new System.Windows.Forms.CheckBox();
            this._logRuleEngineChkBx = new System.Windows.Forms.CheckBox();
            this._logOutputEventsChkBx = new System.Windows.Forms.CheckBox();
            this._logInputEventsChkBx = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._sendPortNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this._sendHostTxtBx = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._senderUDPRadBtn = new System.Windows.Forms.RadioButton();
            this._senderTCPRadBtn = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._receivePortNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this._receiveHostTxtBx = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._receiverUDPRadBtn = new System.Windows.Forms.RadioButton();
            this._receiverTCPRadBtn = new System.Windows.Forms.RadioButton();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this._sizeLabel = new System.Windows.Forms.Label();
            this.inputEventgrpBox.SuspendLayout();
            this.outputEventGrpBox.SuspendLayout();
            this.rulesGrpBox.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this._mainSplitContainer.Panel1.SuspendLayout();
            this._mainSplitContainer.Panel2.SuspendLayout();
            this._mainSplitContainer.SuspendLayout();
            this._topSplitContainer.Panel1.SuspendLayout();
            this._topSplitContainer.Panel2.SuspendLayout();
            this._topSplitContainer.SuspendLayout();
            this._eventsSplitContainer.Panel1.SuspendLayout();
            this._eventsSplitContainer.Panel2.SuspendLayout();
            this._eventsSplitContainer.SuspendLayout();
            this._statesGroupBox.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._sendPortNumericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._receivePortNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // inputEventgrpBox
            // 
            this.inputEventgrpBox.Controls.Add(this._deleteInputEventButton);
            this.inputEventgrpBox.Controls.Add(this.editInputEventBtn);
            this.inputEventgrpBox.Controls.Add(this._inputEventsLstVw);
            this.inputEventgrpBox.Controls.Add(this.addInputEventBtn);
            resources.ApplyResources(this.inputEventgrpBox, "inputEventgrpBox");
            this.inputEventgrpBox.Name = "inputEventgrpBox";
            this.inputEventgrpBox.TabStop = false;
            // 
            // _deleteInputEventButton
            // 
            resources.ApplyResources(this._deleteInputEventButton, "_deleteInputEventButton");
            this._deleteInputEventButton.Name = "_deleteInputEventButton";
            this._deleteInputEventButton.UseVisualStyleBackColor = true;
            this._deleteInputEventButton.Click += new System.EventHandler(this._deleteInputEventButton_Click);
            // 
            // editInputEventBtn
            // 
            resources.ApplyResources(this.editInputEventBtn, "editInputEventBtn");
            this.editInputEventBtn.Name = "editInputEventBtn";
            this.editInputEventBtn.UseVisualStyleBackColor = true;
            this.editInputEventBtn.Click += new System.EventHandler(this.editInputEvent_Click);
            // 
            // _inputEventsLstVw
            // 
            resources.ApplyResources(this._inputEventsLstVw, "_inputEventsLstVw");
            this._inputEventsLstVw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.id,
            this.text});
            this._inputEventsLstVw.FullRowSelect = true;
            this._inputEventsLstVw.HideSelection = false;
            this._inputEventsLstVw.MultiSelect = false;
            this._inputEventsLstVw.Name = "_inputEventsLstVw";
            this._inputEventsLstVw.UseCompatibleStateImageBehavior = false;
            this._inputEventsLstVw.View = System.Windows.Forms.View.Details;
            this._inputEventsLstVw.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._inputEventsLstVw_MouseDoubleClick);
            this._inputEventsLstVw.SelectedIndexChanged += new System.EventHandler(this._inputEventsLstVw_SelectedIndexChanged);
            this._inputEventsLstVw.KeyUp += new System.Windows.Forms.KeyEventHandler(this.inputEventsLstVw_KeyUp);
            // 
            // id
            // 
            resources.ApplyResources(this.id, "id");
            // 
            // text
            // 
            resources.ApplyResources(this.text, "text");
            // 
            // addInputEventBtn
            // 
            resources.ApplyResources(this.addInputEventBtn, "addInputEventBtn");
            this.addInputEventBtn.Name = "addInputEventBtn";
            this.addInputEventBtn.UseVisualStyleBackColor = true;
            this.addInputEventBtn.Click += new System.EventHandler(this.addInputEventBtn_Click);
            // 
            // outputEventGrpBox
            // 
            this.outputEventGrpBox.Controls.Add(this._deleteOutputEventButton);
            this.outputEventGrpBox.Controls.Add(this.editOutputEventBtn);
            this.outputEventGrpBox.Controls.Add(this._outputEventsLstVw);
            this.outputEventGrpBox.Controls.Add(this.addOutputEventBtn);
            resources.ApplyResources(this.outputEventGrpBox, "outputEventGrpBox");
            this.outputEventGrpBox.Name = "outputEventGrpBox";
            this.outputEventGrpBox.TabStop = false;
            // 
            // _deleteOutputEventButton
            // 
            resources.ApplyResources(this._deleteOutputEventButton, "_deleteOutputEventButton");
            this._deleteOutputEventButton.Name = "_deleteOutputEventButton";
            this._deleteOutputEventButton.UseVisualStyleBackColor = true;
            this._deleteOutputEventButton.Click += new System.EventHandler(this._deleteOutputEventButton_Click);
            // 
            // editOutputEventBtn
            // 
            resources.ApplyResources(this.editOutputEventBtn, "editOutputEventBtn");
            this.editOutputEventBtn.Name = "editOutputEventBtn";
            this.editOutputEventBtn.UseVisualStyleBackColor = true;
            this.editOutputEventBtn.Click += new System.EventHandler(this.editOutputEvent_Click);
            // 
            // _outputEventsLstVw
            // 
            resources.ApplyResources(this._outputEventsLstVw, "_outputEventsLstVw");
            this._outputEventsLstVw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.outId,
            this.outText});
            this._outputEventsLstVw.FullRowSelect = true;
            this._outputEventsLstVw.HideSelection = false;
            this._outputEventsLstVw.MultiSelect = false;
            this._outputEventsLstVw.Name = "_outputEventsLstVw";
            this._outputEventsLstVw.UseCompatibleStateImageBehavior = false;
            this._outputEventsLstVw.View = System.Windows.Forms.View.Details;
            this._outputEventsLstVw.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._outputEventsLstVw_MouseDoubleClick);
            this._outputEventsLstVw.SelectedIndexChanged += new System.EventHandler(this._outputEventsLstVw_SelectedIndexChanged);
            this._outputEventsLstVw.KeyUp += new System.Windows.Forms.KeyEventHandler(this.outputEventsLstVw_KeyUp);
            // 
            // outId
            // 
            resources.ApplyResources(this.outId, "outId");
            // 
            // outText
            // 
            resources.ApplyResources(this.outText, "outText");
            // 
            // addOutputEventBtn
            // 
            resources.ApplyResources(this.addOutputEventBtn, "addOutputEventBtn");
            this.addOutputEventBtn.Name = "addOutputEventBtn";
            this.addOutputEventBtn.UseVisualStyleBackColor = true;
            this.addOutputEventBtn.Click += new System.EventHandler(this.addOutputEventBtn_Click);
            // 
            // rulesGrpBox
            // 
            this.rulesGrpBox.Controls.Add(this._deleteRuleButton);
            this.rulesGrpBox.Controls.Add(this.editRuleBtn);
            this.rulesGrpBox.Controls.Add(this._RulesLstVw);
            this.rulesGrpBox.Controls.Add(this.addRuleBtn);
            resources.ApplyResources(this.rulesGrpBox, "rulesGrpBox");
            this.rulesGrpBox.Name = "rulesGrpBox";
            this.rulesGrpBox.TabStop = false;
            // 
            // _deleteRuleButton
            // 
            resources.ApplyResources(this._deleteRuleButton, "_deleteRuleButton");
            this._deleteRuleButton.Name = "_deleteRuleButton";
            this._deleteRuleButton.UseVisualStyleBackColor = true;
            this._deleteRuleButton.Click += new System.EventHandler(this._deleteRuleButton_Click);
            // 
            // editRuleBtn
            // 
            resources.ApplyResources(this.editRuleBtn, "editRuleBtn");
            this.editRuleBtn.Name = "editRuleBtn";
            this.editRuleBtn.UseVisualStyleBackColor = true;
            this.editRuleBtn.Click += new System.EventHandler(this.editRuleBtn_Click);
            // 
            // _RulesLstVw
            // 
            resources.ApplyResources(this._RulesLstVw, "_RulesLstVw");
            this._RulesLstVw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this._RulesLstVw.FullRowSelect = true;
            this._RulesLstVw.MultiSelect = false;
            this._RulesLstVw.Name = "_RulesLstVw";
            this._RulesLstVw.UseCompatibleStateImageBehavior = false;
            this._RulesLstVw.View = System.Windows.Forms.View.Details;
            this._RulesLstVw.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._RulesLstVw_MouseDoubleClick);
            this._RulesLstVw.SelectedIndexChanged += new System.EventHandler(this._RulesLstVw_SelectedIndexChanged);
            this._RulesLstVw.KeyUp += new System.Windows.Forms.KeyEventHandler(this.RulesLstVw_KeyUp);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // addRuleBtn
            // 
            resources.ApplyResources(this.addRuleBtn, "addRuleBtn");
            this.addRuleBtn.Name = "addRuleBtn";
            this.addRuleBtn.UseVisualStyleBackColor = true;
            this.addRuleBtn.Click += new System.EventHandler(this.addRuleBtn_Click);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this._mainSplitContainer);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // _mainSplitContainer
            // 
            resources.ApplyResources(this._mainSplitContainer, "_mainSplitContainer");
            this._mainSplitContainer.Name = "_mainSplitContainer";
            // 
            // _mainSplitContainer.Panel1
            // 
            this._mainSplitContainer.Panel1.Controls.Add(this._topSplitContainer);
            // 
            // _mainSplitContainer.Panel2
            // 
            this._mainSplitContainer.Panel2.Controls.Add(this.rulesGrpBox);
            // 
            // _topSplitContainer
            // 
            resources.ApplyResources(this._topSplitContainer, "_topSplitContainer");
            this._topSplitContainer.Name = "_topSplitContainer";
            // 
            // _topSplitContainer.Panel1
            // 
            this._topSplitContainer.Panel1.Controls.Add(this._eventsSplitContainer);
            // 
            // _topSplitContainer.Panel2
            // 
            this._topSplitContainer.Panel2.Controls.Add(this._statesGroupBox);
            // 
            // _eventsSplitContainer
            // 
            resources.ApplyResources(this._eventsSplitContainer, "_eventsSplitContainer");
            this._eventsSplitContainer.Name = "_eventsSplitContainer";
            // 
            // _eventsSplitContainer.Panel1
            // 
            this._eventsSplitContainer.Panel1.Controls.Add(this.inputEventgrpBox);
            // 
            // _eventsSplitContainer.Panel2
            // 
            this._eventsSplitContainer.Panel2.Controls.Add(this.outputEventGrpBox);
            // 
            // _statesGroupBox
            // 
            this._statesGroupBox.Controls.Add(this._statesListView);
            this._statesGroupBox.Controls.Add(this._deleteStateButton);
            this._statesGroupBox.Controls.Add(this._editStateButton);
            this._statesGroupBox.Controls.Add(this._addStateButton);
            resources.ApplyResources(this._statesGroupBox, "_statesGroupBox");
            this._statesGroupBox.Name = "_statesGroupBox";
            this._statesGroupBox.TabStop = false;
            // 
            // _statesListView
            // 
            resources.ApplyResources(this._statesListView, "_statesListView");
            this._statesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader8,
            this.columnHeader7,
            this.columnHeader9});
            this._statesListView.FullRowSelect = true;
            this._statesListView.MultiSelect = false;
            this._statesListView.Name = "_statesListView";
            this._statesListView.UseCompatibleStateImageBehavior = false;
            this._statesListView.View = System.Windows.Forms.View.Details;
            this._statesListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._statesListView_MouseDoubleClick);
            this._statesListView.SelectedIndexChanged += new System.EventHandler(this._statesListView_SelectedIndexChanged);
            this._statesListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this._statesListView_KeyUp);
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // columnHeader8
            // 
            resources.ApplyResources(this.columnHeader8, "columnHeader8");
            // 
            // columnHeader7
            // 
            resources.ApplyResources(this.columnHeader7, "columnHeader7");
            // 
            // columnHeader9
            // 
            resources.ApplyResources(this.columnHeader9, "columnHeader9");
            // 
            // _deleteStateButton
            // 
            resources.ApplyResources(this._deleteStateButton, "_deleteStateButton");
            this._deleteStateButton.Name = "_deleteStateButton";
            this._deleteStateButton.UseVisualStyleBackColor = true;
            this._deleteStateButton.Click += new System.EventHandler(this._deleteStateButton_Click);
            // 
            // _editStateButton
            // 
            resources.ApplyResources(this._editStateButton, "_editStateButton");
            this._editStateButton.Name = "_editStateButton";
            this._editStateButton.UseVisualStyleBackColor = true;
            this._editStateButton.Click += new System.EventHandler(this._editStateButton_Click);
            // 
            // _addStateButton
            // 
            resources.ApplyResources(this._addStateButton, "_addStateButton");
            this._addStateButton.Name = "_addStateButton";
            this._addStateButton.UseVisualStyleBackColor = true;
            this._addStateButton.Click += new System.EventHandler(this._addStateButton_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this._logStateChangeCheckBox);
            this.groupBox3.Controls.Add(this._logRuleEngineChkBx);
            this.groupBox3.Controls.Add(this._logOutputEventsChkBx);
            this.groupBox3.Controls.Add(this._logInputEventsChkBx);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // _logStateChangeCheckBox
            // 
            resources.ApplyResources(this._logStateChangeCheckBox, "_logStateChangeCheckBox");
            this._logStateChangeCheckBox.Name = "_logStateChangeCheckBox";
            this._logStateChangeCheckBox.UseVisualStyleBackColor = true;
            // 
            // _logRuleEngineChkBx
            // 
            resources.ApplyResources(this._logRuleEngineChkBx, "_logRuleEngineChkBx");
            this._logRuleEngineChkBx.Name = "_logRuleEngineChkBx";
            this._logRuleEngineChkBx.UseVisualStyleBackColor = true;
            // 
            // _logOutputEventsChkBx
            // 
            resources.ApplyResources(this._logOutputEventsChkBx, "_logOutputEventsChkBx");
            this._logOutputEventsChkBx.Name = "_logOutputEventsChkBx";
            this._logOutputEventsChkBx.UseVisualStyleBackColor = true;
            // 
            // _logInputEventsChkBx
            // 
            resources.ApplyResources(this._logInputEventsChkBx, "_logInputEventsChkBx");
            this._logInputEventsChkBx.Name = "_logInputEventsChkBx";
            this._logInputEventsChkBx.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this._sendPortNumericUpDown);
            this.groupBox2.Controls.Add(this._sendHostTxtBx);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this._senderUDPRadBtn);
            this.groupBox2.Controls.Add(this._senderTCPRadBtn);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // _sendPortNumericUpDown
            // 
            resources.ApplyResources(this._sendPortNumericUpDown, "_sendPortNumericUpDown");
            this._sendPortNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._sendPortNumericUpDown.Name = "_sendPortNumericUpDown";
            this._sendPortNumericUpDown.Value = new decimal(new int[] {
            1025,
            0,
            0,
            0});
            // 
            // _sendHostTxtBx
            // 
            resources.ApplyResources(this._sendHostTxtBx, "_sendHostTxtBx");
            this._sendHostTxtBx.Name = "_sendHostTxtBx";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _senderUDPRadBtn
            // 
            resources.ApplyResources(this._senderUDPRadBtn, "_senderUDPRadBtn");
            this._senderUDPRadBtn.Name = "_senderUDPRadBtn";
            this._senderUDPRadBtn.UseVisualStyleBackColor = true;
            // 
            // _senderTCPRadBtn
            // 
            resources.ApplyResources(this._senderTCPRadBtn, "_senderTCPRadBtn");
            this._senderTCPRadBtn.Checked = true;
            this._senderTCPRadBtn.Name = "_senderTCPRadBtn";
            this._senderTCPRadBtn.TabStop = true;
            this._senderTCPRadBtn.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this._receivePortNumericUpDown);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this._receiveHostTxtBx);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this._receiverUDPRadBtn);
            this.groupBox1.Controls.Add(this._receiverTCPRadBtn);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // _receivePortNumericUpDown
            // 
            resources.ApplyResources(this._receivePortNumericUpDown, "_receivePortNumericUpDown");
            this._receivePortNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._receivePortNumericUpDown.Name = "_receivePortNumericUpDown";
            this._receivePortNumericUpDown.Value = new decimal(new int[] {
            1025,
            0,
            0,
            0});
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // _receiveHostTxtBx
            // 
            resources.ApplyResources(this._receiveHostTxtBx, "_receiveHostTxtBx");
            this._receiveHostTxtBx.Name = "_receiveHostTxtBx";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _receiverUDPRadBtn
            // 
            resources.ApplyResources(this._receiverUDPRadBtn, "_receiverUDPRadBtn");
            this._receiverUDPRadBtn.Name = "_receiverUDPRadBtn";
            this._receiverUDPRadBtn.TabStop = true;
            this._receiverUDPRadBtn.UseVisualStyleBackColor = true;
            // 
            // _receiverTCPRadBtn
            // 
            resources.ApplyResources(this._receiverTCPRadBtn, "_receiverTCPRadBtn");
            this._receiverTCPRadBtn.Checked = true;
            this._receiverTCPRadBtn.Name = "_receiverTCPRadBtn";
            this._receiverTCPRadBtn.TabStop = true;
            this._receiverTCPRadBtn.UseVisualStyleBackColor = true;
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // _sizeLabel
            // 
            resources.ApplyResources(this._sizeLabel, "_sizeLabel");
            this._sizeLabel.Name = "_sizeLabel";
            // 
            // EventProxySetup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._sizeLabel);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.tabControl1);
            this.Name = "EventProxySetup";
            this.Load += new System.EventHandler(this.EventProxySetup_Load);
            this.ResizeEnd += new System.EventHandler(this.EventProxySetup_ResizeEnd);
            this.inputEventgrpBox.ResumeLayout(false);
            this.outputEventGrpBox.ResumeLayout(false);
            this.rulesGrpBox.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this._mainSplitContainer.Panel1.ResumeLayout(false);
            this._mainSplitContainer.Panel2.ResumeLayout(false);
            this._mainSplitContainer.ResumeLayout(false);
            this._topSplitContainer.Panel1.ResumeLayout(false);
            this._topSplitContainer.Panel2.ResumeLayout(false);
            this._topSplitContainer.ResumeLayout(false);
            this._eventsSplitContainer.Panel1.ResumeLayout(false);
            this._eventsSplitContainer.Panel2.ResumeLayout(false);
            this._eventsSplitContainer.ResumeLayout(false);
            this._statesGroupBox.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._sendPortNumericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._receivePortNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.GroupBox inputEventgrpBox;
        private System.Windows.Forms.Button addInputEventBtn;

        private System.Windows.Forms.GroupBox outputEventGrpBox;
        private System.Windows.Forms.Button addOutputEventBtn;

        private System.Windows.Forms.GroupBox rulesGrpBox;

        private System.Windows.Forms.Button addRuleBtn;

      
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private ListView _inputEventsLstVw;
        private ListView _outputEventsLstVw;
        private ListView _RulesLstVw;
        
        private System.Windows.Forms.ColumnHeader id;
        private System.Windows.Forms.ColumnHeader text;
        private System.Windows.Forms.ColumnHeader outId;
        private System.Windows.Forms.ColumnHeader outText;
        private Button editInputEventBtn;
        private Button editOutputEventBtn;
        private Button okBtn;
        private Button editRuleBtn;
        private Button cancelBtn;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private GroupBox groupBox1;
        private Label label1;
        private RadioButton _receiverUDPRadBtn;
        private RadioButton _receiverTCPRadBtn;
        private GroupBox groupBox2;
        private TextBox _sendHostTxtBx;
        private Label label3;
        private Label label2;
        private RadioButton _senderUDPRadBtn;
        private RadioButton _senderTCPRadBtn;
        private Label label5;
        private TextBox _receiveHostTxtBx;
        private Label label4;
        private GroupBox groupBox3;
        private CheckBox _logInputEventsChkBx;
        private CheckBox _logRuleEngineChkBx;
        private CheckBox _logOutputEventsChkBx;
        private GroupBox _statesGroupBox;
		private Button _deleteInputEventButton;
		private Button _deleteOutputEventButton;
		private Button _deleteRuleButton;
        private Button _deleteStateButton;
        private Button _editStateButton;
        private Button _addStateButton;
        private ListView _statesListView;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        private CheckBox _logStateChangeCheckBox;
        private Label _sizeLabel;
        private SplitContainer _mainSplitContainer;
        private SplitContainer _topSplitContainer;
        private SplitContainer _eventsSplitContainer;
        private NumericUpDown _receivePortNumericUpDown;
        private NumericUpDown _sendPortNumericUpDown;

        private VideoOS.EventProxy.ProxyConfiguration.ProxyConfig _config;
	}
}
