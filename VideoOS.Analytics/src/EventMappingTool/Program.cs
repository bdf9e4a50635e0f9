using System;
using System.Windows.Forms;

namespace VideoOS.Analytics.EventMappingTool
{
    static class Program
    {
        static SplashForm _splashForm = null;
        static string _pluginDll = ""; // Plugin file path

        /// <summary>
        /// Get plugin file path
        /// </summary>
        public static string Plugin
        {
            get { return _pluginDll; }
        }

        /// <summary>
        /// Parse command argument from user and set variables
        /// </summary>
        /// <param name="args">Arguments from command line</param>
        static void ParseArguments(string[] args)
        {
            // Only the last argument is used as the plugin path; any earlier arguments are
            // ignored.
            if (args.Length > 0)
            {
                _pluginDll = args[args.Length - 1];
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Branding is loaded before any form is created so that titles and icons take effect.
            // Because this runs before the argument check, resource warnings can appear even when
            // no plugin is given.
            Globals.InitializeValues();
            ParseArguments(args);

            // With no argument the tool ends here, before the main form exists.
            if (String.IsNullOrEmpty(_pluginDll))
            {
                MessageBox.Show(Properties.Resources.PluginMissing,
                    Properties.Resources.PluginMissingCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            MainForm.InitializedEvent += new MainForm.InitializedHandler(mainForm_InitializedEvent);
            MainForm mainForm = MainForm.GetInstance();
            // Runs every time the message queue empties, keeping the title bar current.
            Application.Idle += new EventHandler(Application_Idle);
            Application.Run(mainForm);
        }

        /// <summary>
        /// Called when the main form is initialized
        /// </summary>
        static void mainForm_InitializedEvent()
        {
        }

        /// <summary>
        /// Update title bar of the main form in callback function
        /// </summary>
        static void Application_Idle(object sender, EventArgs e)
        {
            // GetInstance is checked for null before UpdateTitlebar is called on it.
            if (MainForm.GetInstance() != null)
            {
                MainForm.GetInstance().UpdateTitlebar();
            }
        }
    }
}
