using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Reflection;
using VideoOS.Common.Utilities.OemResource;
using VideoOS.Analytics.EventMappingTool.Properties;

namespace VideoOS.Analytics.EventMappingTool
{
    /// <summary>
    /// Global variables that are shared among all parts of the source code
    /// </summary>
	internal class Globals
	{
		#region Static fields
        static string _serviceName = "Calbevia Dacolian LPR Server";
        static string _intradaRegKey = "Software\\Dacolian\\Intrada ALPR Settings Editor - 5.02";
        static string _defaultAdditionalPort = "8888"; // Default port additional host is using.
        static string _defaultThreshold = "600"; // Default threshold.
        static string _defaultGenericEventPort = "1234"; // Default generic event port.
        static string _defaultAdditionalHost = "http://localhost"; // Default additional host.
        static int _serialNumer = 4400; // Serial number for security key
        /// <summary>
        /// This one character is decoded with the machine's default ANSI code page, so its exact
        /// value depends on that code page; it joins the three parts of the key below.
        /// </summary>
        static string _ansi230 = Encoding.Default.GetString(new byte[] { 230 });
        static string _encryptionKey = "KEY_PART_1" + _ansi230 + "KEY_PART_2" + _ansi230 + "KEY_PART_3"; // Encryption key for serial number
        static string _customEvent = "custom_event";
        static string _genericEvent = "generic_event";
        static string _eventMapFilename = "EventMapping.xml";
        static string _dacolianDefaultSettings = "DacolianDefaultSettings.txt";
        static string _intradaSettingsEditor = "Intrada ALPR Settings Editor.exe";
        static string _appTitle = "Calbevia LPR Administrator"; // Application window title
        static string _companyName = "Calbevia Systems A/S"; // Company name
        static string _productVersion = "1.1_RC5"; //Product version
        static string _copyRight = "Copyright © 2007 Calbevia Systems A/S. All rights reserved.\nwww.vendor.example"; //Copyright
        static string _build = "57459"; // build
        static string _productName = "Calbevia XProtect Analytics - LPR";
        /// <summary>
        /// The default icon and splash image come from embedded resources; InitializeValues can
        /// replace them.
        /// </summary>
        static Icon _appIcon = Resources.License_Plate_Recognition_XP; // Application icon
        static Image _splashScreenImage = Resources.SplashScreenImage;
        static string _companyUrl = "www.vendor.example";
        static string _helpFile = "XPA22EventMappingTool.chm";
        static string _eventProxyTool = "VideoOS.EventProxy.ProxySetup.exe";
        /// <summary>
        /// Stays empty until a caller sets PluginConfigPath.
        /// </summary>
        static string _configPath = "";

        public static string HelpFile
        {
          get
          {
            // Using the assembly's location finds the help file beside the executable, whatever
            // the current working directory is.
            string currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string helpFilePath = Path.Combine(currentDirectory, _helpFile);
            return helpFilePath;
          }
        }

		/// <summary>
		/// The branding properties have setters, so values can still be changed at runtime after
		/// InitializeValues has run.
		/// </summary>
		public static string ProductName
		{
			get{ return Globals._productName;}
			set{ Globals._productName = value;}
		}

		public static string Build
		{
			get{ return Globals._build;}
			set{ Globals._build = value;}
		}

		public static string CopyRight
		{
			get{ return Globals._copyRight;}
			set{ Globals._copyRight = value;}
		}

		public static string ProductVersion
		{
			get{ return Globals._productVersion;}
			set{ Globals._productVersion = value;}
		}

		public static string CompanyName
		{
			get{ return Globals._companyName;}
			set{ Globals._companyName = value;}
		}

		public static string CompanyUrl
		{
			get{ return Globals._companyUrl;}
			set{ Globals._companyUrl = value;}
		}

		public static Icon ApplicationIcon
		{
			get{ return Globals._appIcon;}
			set{ Globals._appIcon = value;}
		}

        public static Image SplashScreenImage
		{
            get { return Globals._splashScreenImage; }
            set { Globals._splashScreenImage = value; }
		}

        public static string IntradaSettingsEditor
        {
            get{ return Globals._intradaSettingsEditor; }
        }

        public static string DacolianDefaultSettings
        {
            get { return Globals._dacolianDefaultSettings; }
        }

        public static string EventMapFilename
        {
            get { return Globals._eventMapFilename; }
            set { Globals._eventMapFilename = value; }
        }

        public static string GenericEvent
		{
			get{ return Globals._genericEvent;}
		}

		public static string CustomEvent
		{
			get{ return Globals._customEvent;}
		}

		public static string EncryptionKey
		{
			get{ return Globals._encryptionKey;}
		}

		public static int SerialNumber
		{
			get{ return Globals._serialNumer;}
		}

        public static string ServiceName
        {
            get { return _serviceName; }
        }

        public static string AppTitle
        {
            get { return Globals._appTitle; }
        }

        public static string IntradaRegKey
        {
            get { return Globals._intradaRegKey; }
        }

        public static string DefaultAdditionalPort
        {
            get { return Globals._defaultAdditionalPort; }
        }

        public static string DefaultThreshold
        {
            get { return Globals._defaultThreshold; }
        }

        public static string DefaultGenericEventPort
        {
            get { return Globals._defaultGenericEventPort; }
        }

        public static string DefaultAdditionalHost
        {
            get { return Globals._defaultAdditionalHost; }
        }

        public static string EventProxyTool
        {
            get { return _eventProxyTool; }
        }

        public static string PluginConfigPath
        {
            get { return _configPath; }
            set { _configPath = value; }
        }
        #endregion

        #region Static methods
        /// <summary>
        /// Initialize variables storing system information
        /// </summary>
        public static void InitializeValues()
        {
            XmlDocument xmlDocument = new XmlDocument();
            string currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            try
            {
                // Load throws if the file is missing or malformed; the catch below then reports
                // the error, and all branding keeps its defaults.
                xmlDocument.Load(Path.Combine(currentDirectory, @"EventMappingTool.Resources.xml"));

                OemResourcePackage oemResourcePackage = new OemResourcePackage();

                // If LoadFromXml returns false, the defaults stay in place and no message is
                // shown.
                if (oemResourcePackage.LoadFromXml(xmlDocument))
                {
                    // Values are taken only from a package whose signature validates; otherwise a
                    // warning is shown and the defaults remain.
                    if (oemResourcePackage.ValidateSignature())
                    {
                        // Each item is cast to its expected type. A wrong type throws
                        // InvalidCastException, and a null item throws when ResourceValue is read.
                        // Because the fields are assigned in order, those set before a failure
                        // keep their new values and the rest keep their defaults.
                        _appTitle = ((OemResourceItemString)
                            oemResourcePackage.GetResourceItem("ConfigurationToolString")).ResourceValue;
                        _companyName = ((OemResourceItemString)
                            oemResourcePackage.GetResourceItem("CompanyNameString")).ResourceValue;
                        _companyUrl = ((OemResourceItemString)
                            oemResourcePackage.GetResourceItem("CompanyUrlString")).ResourceValue;
                        _productName = ((OemResourceItemString)
                            oemResourcePackage.GetResourceItem("ProductNameString")).ResourceValue;
                        _productVersion = ((OemResourceItemString)
                            oemResourcePackage.GetResourceItem("ProductVersionString")).ResourceValue;
                        _copyRight = ((OemResourceItemString)
                            oemResourcePackage.GetResourceItem("CopyrightString")).ResourceValue;
                        _appIcon = ((OemResourceItemIcon)
                            oemResourcePackage.GetResourceItem("ApplicationIcon")).ResourceValue;
                        _splashScreenImage = ((OemResourceItemImage)
                            oemResourcePackage.GetResourceItem("SplashScreenImage")).ResourceValue;
                    }
                    else
                    {
                        MessageBox.Show(Resources.InvalidResourceSignature,
                                        "Resources",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown with the exception's message and then swallowed, so startup
                // continues with whatever values are set at that point.
                MessageBox.Show(ex.Message, 
                                "Resources",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
		}

        /// <summary>
        /// Scale image
        /// </summary>
        /// <param name="img">A image for scale</param>
        /// <param name="width">Width in pixel</param>
        /// <param name="height">Height in pixel</param>
        /// <returns></returns>
        public static Image ScaleImage(Image img, int width, int height)
        {
            // The target has no alpha channel, so transparency in the source is lost. The whole
            // source is stretched to width by height without keeping the aspect ratio: a 64x32
            // source scaled to 16x16 shrinks its width by 4 and its height by 2.
            Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(bitmap);
            g.DrawImage(img, new Rectangle(0, 0, width, height), new Rectangle(0, 0, img.Size.Width, img.Size.Height), GraphicsUnit.Pixel);
            // The Graphics object is disposed here; the caller owns the returned bitmap, and img
            // is left as it was.
            g.Dispose();
            return bitmap;
        }

		#endregion
	}
}
