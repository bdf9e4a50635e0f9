using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using VideoOS.Analytics.EventMapAPI;
using VideoOS.Analytics.EventMappingTool.AppControls;

namespace VideoOS.Analytics.EventMappingTool
{
    /// <summary>
    /// Main window: the event mapping in the plugin's folder as a tree of servers, devices and rules,
    /// with the selected node's panel beside it.
    /// </summary>
    public class MainForm : Form
    {
        public delegate void InitializedHandler();

        /// <summary>
        /// Raised once the form is initialised.
        /// </summary>
        public static event InitializedHandler InitializedEvent;

        private static MainForm _instance = null;

        private SplitContainer _splitContainer;
        private AlertTreeView _treeView;

        /// <summary>
        /// The one main window, created on first use.
        /// </summary>
        public static MainForm GetInstance()
        {
            if (_instance == null)
                _instance = new MainForm();
            return _instance;
        }

        private MainForm()
        {
            InitializeComponent();
            Icon = Globals.ApplicationIcon;
            Globals.PluginConfigPath = Path.GetDirectoryName(Path.GetFullPath(Program.Plugin));
            LoadEventMap(Path.Combine(Globals.PluginConfigPath, Globals.EventMapFilename));
            if (InitializedEvent != null)
                InitializedEvent();
        }

        /// <summary>
        /// Show the application title and the plugin's file name.
        /// </summary>
        public void UpdateTitlebar()
        {
            string title = Globals.AppTitle + " - " + Path.GetFileName(Program.Plugin);
            if (Text != title)
                Text = title;
        }

        /// <summary>
        /// Read the event map file into the tree: a ServerNode for each server, under it a DeviceNode
        /// for each device, under that a RuleNode for each rule. A file that can't be read is shown,
        /// and the tree stays empty.
        /// </summary>
        private void LoadEventMap(string path)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(path);
                // No expanded images: setting them goes through user32, which Mono on Linux lacks.
                foreach (XmlElement serverElement in document.SelectNodes("/EventMapping/Server"))
                {
                    Server server = new Server();
                    server.ServerProperties.Host = serverElement.GetAttribute("Host");
                    AlertTreeNode serverNode = _treeView.AddItem(new ServerNode(server, AlertTreeView.TVI_SERVERRUNNING, AlertTreeView.TVI_NOIMAGE));
                    foreach (XmlElement deviceElement in serverElement.SelectNodes("Device"))
                    {
                        Device device = new Device();
                        device.Name = deviceElement.GetAttribute("Name");
                        AlertTreeNode deviceNode = serverNode.AddItem(new DeviceNode(device, AlertTreeView.TVI_RECORDERRUNNING, AlertTreeView.TVI_NOIMAGE));
                        foreach (XmlElement ruleElement in deviceElement.SelectNodes("Rule"))
                        {
                            Rule rule = new Rule();
                            rule.Name = ruleElement.GetAttribute("Name");
                            deviceNode.AddItem(new RuleNode(rule, AlertTreeView.TVI_RULE, AlertTreeView.TVI_NOIMAGE));
                        }
                    }
                }
                _treeView.ExpandAll();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Globals.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void _treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            _splitContainer.Panel2.Controls.Clear();
            AlertTreeNode node = e.Node as AlertTreeNode;
            if (node != null && node.Contents != null)
                _splitContainer.Panel2.Controls.Add(node.Contents);
        }

        private void InitializeComponent()
        {
            this._splitContainer = new System.Windows.Forms.SplitContainer();
            this._treeView = new VideoOS.Analytics.EventMappingTool.AppControls.AlertTreeView();
            this._splitContainer.Panel1.SuspendLayout();
            this._splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _splitContainer
            // 
            this._splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer.Name = "_splitContainer";
            this._splitContainer.Panel1.Controls.Add(this._treeView);
            this._splitContainer.Size = new System.Drawing.Size(800, 550);
            this._splitContainer.SplitterDistance = 260;
            // 
            // _treeView
            // 
            this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeView.HideSelection = false;
            this._treeView.Name = "_treeView";
            this._treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._treeView_AfterSelect);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(800, 550);
            this.Controls.Add(this._splitContainer);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this._splitContainer.Panel1.ResumeLayout(false);
            this._splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
