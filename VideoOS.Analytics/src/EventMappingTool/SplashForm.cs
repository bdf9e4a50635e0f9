using System.Windows.Forms;

namespace VideoOS.Analytics.EventMappingTool
{
    /// <summary>
    /// Borderless splash screen showing the branding's splash image.
    /// </summary>
    class SplashForm : Form
    {
        public SplashForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            BackgroundImage = Globals.SplashScreenImage;
            ClientSize = BackgroundImage.Size;
        }
    }
}
