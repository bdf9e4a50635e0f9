using System.Windows.Forms;

namespace VideoOS.Analytics.EventMappingTool.UserControls
{
    /// <summary>
    /// The panel a tree node keeps as its contents, shown beside the tree while the node is selected.
    /// </summary>
    public class CommonPanel : UserControl
    {
    }
}
