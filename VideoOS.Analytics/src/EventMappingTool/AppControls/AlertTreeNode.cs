/*
 * Defines the tree nodes for a Windows Forms tree. A base node holds a normal image index, an
 * optional expanded image index and a content panel. Three subclasses keep a server, device or
 * rule object in Tag and take their label from it. AddItem attaches a child first and then, if the
 * child has an expanded image, asks the owning AlertTreeView to switch that item to image
 * callbacks. GetServerNode climbs the Parent links to find the enclosing server node.
 */
using System.Windows.Forms;
using VideoOS.Analytics.EventMapAPI;
using VideoOS.Analytics.EventMappingTool.Properties;
using VideoOS.Analytics.EventMappingTool.UserControls;

namespace VideoOS.Analytics.EventMappingTool.AppControls
{
    public class AlertTreeNode : TreeNode
    {
        int _normalImage;
        /// <summary>
        /// AlertTreeView.TVI_NOIMAGE means no separate expanded image is set up.
        /// </summary>
        int _expandedImage = AlertTreeView.TVI_NOIMAGE;
        /// <summary>
        /// The parameterless constructor leaves this panel null; only the text constructor creates
        /// one.
        /// </summary>
        CommonPanel _contents;

        public int NormalImage
        {
            get { return _normalImage; }
            set { _normalImage = value; }
        }

        public int ExpandedImage
        {
            get { return _expandedImage; }
            set { _expandedImage = value; }
        }

        public CommonPanel Contents
        {
            get { return _contents; }
            set { _contents = value; }
        }

        /// <summary>
        /// Get configuration tree view
        /// </summary>
        public AlertTreeView ConfTreeView
        {
            // This cast is null while the node is not in a tree, so AddItem needs this node to be
            // inside an AlertTreeView already.
            get { return (AlertTreeView)TreeView; }
        }

        /// <summary>
        /// Return if this node is deletable
        /// </summary>
        public virtual bool IsDeleteable
        {
            get { return false; }
        }

        /// <summary>
        /// Initialize a new AlertTreeNode
        /// </summary>
        public AlertTreeNode()
            : base()
        {
            _contents = null;
            _normalImage = 0;
            _expandedImage = AlertTreeView.TVI_NOIMAGE;
        }

        /// <summary>
        /// The base gets normalImage as both the image and the selected image, so a selected node
        /// keeps its normal icon; expandedImage is only stored here and is acted on by AddItem.
        /// </summary>
        public AlertTreeNode(string text, int normalImage, int expandedImage)
            : base(text, normalImage, normalImage)
        {
            // Each node built with text gets its own panel, which fills its host and shows the
            // watermark stretched as background.
            Contents = new CommonPanel();
            Contents.Dock = DockStyle.Fill;
            Contents.BackgroundImage = Resources.EmptyViewItemWatermark;
            Contents.BackgroundImageLayout = ImageLayout.Stretch;

            NormalImage = normalImage;
            ExpandedImage = expandedImage;
        }

        public AlertTreeNode AddItem(AlertTreeNode node)
        {
            // The child must be added before the image call, because node.TreeView and node.Handle
            // only refer to a real tree item once the node is in the tree.
            Nodes.Add(node);
            if (node.ExpandedImage != AlertTreeView.TVI_NOIMAGE)
            {
                ConfTreeView.SetExpandedImageCallback(node);
            }
            // Returns the node that was passed in, so callers can add children to it directly.
            return node;
        }

        public AlertTreeNode AddItem(string text, int normalImage, int expandedImage)
        {
            AlertTreeNode node = new AlertTreeNode(text, normalImage, expandedImage);
            return AddItem(node);
        }

        public virtual void UpdateData()
        {
        }

        public virtual bool SafeToDelete()
        {
            return false;
        }

        public virtual void Delete()
        {
        }

        public virtual ServerNode GetServerNode()
        {
            return GetServerNode(this);
        }

        /// <summary>
        /// Returns Server object from parent hierarchy
        /// </summary>
        /// <param name="node">Input node object</param>
        /// <returns name="ServerNode">return server object otherwise null</returns>
        ServerNode GetServerNode(AlertTreeNode node)
        {
            if (node == null)
            {
                return null;
            }
            else if (node is ServerNode)
            {
                return (ServerNode)node;
            }
            else
            {
                // The recursion stops at a ServerNode or at the root, whose Parent is null. For
                // example, a RuleNode under a DeviceNode under a ServerNode returns the ServerNode
                // after two steps. Every ancestor must be an AlertTreeNode, or the cast throws.
                return GetServerNode((AlertTreeNode)node.Parent);
            }
        }
    }

    public class ServerNode : AlertTreeNode
    {
        public Server Server
        {
            // Tag holds the domain object, so this cast throws if Tag was set to another type.
            get { return (Server)Tag; }
            set { Tag = value; }
        }

        public ServerNode(Server server, int normalImage, int expandedImage)
            : base(server.ServerProperties.Host, normalImage, expandedImage)
        {
            Tag = server;
            // UpdateData runs after Tag is set, so an override can read Server; the base
            // implementation is empty.
            UpdateData();
        }
    }

    public class DeviceNode : AlertTreeNode
    {
        public Device Device
        {
            get { return (Device)Tag; }
            set { Tag = value; }
        }
        
        public DeviceNode(Device device, int normalImage, int expandedImage)
            : base(device.Name, normalImage, expandedImage)
        {
            Tag = device;
            // UpdateData runs after Tag is assigned, so an override can read Device.
            UpdateData();
        }
    }

    public class RuleNode : AlertTreeNode
    {
        public Rule Rule
        {
            get { return (Rule)Tag; }
            set { Tag = value; }
        }

        public RuleNode(Rule rule, int normalImage, int expandedImage)
            : base(rule.Name, normalImage, expandedImage)
        {
            Tag = rule;
            // UpdateData runs after Tag is assigned, so an override can read Rule.
            UpdateData();
        }
    }
}
