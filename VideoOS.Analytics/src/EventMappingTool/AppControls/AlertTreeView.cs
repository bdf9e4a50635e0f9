/*
 * A TreeView subclass that defines named image indexes for its nodes, with TVI_NOIMAGE (-1)
 * marking a node without an expanded image. Nodes are added through AddItem. For a node that has
 * an expanded image, a raw TVM_SETITEMW message switches its item to image callbacks.
 */
using System;
using System.Windows.Forms;
using VideoOS.Analytics.EventMappingTool.Properties;

namespace VideoOS.Analytics.EventMappingTool.AppControls
{
    public class AlertTreeView : TreeView
    {
        public const int TVI_NOIMAGE = -1;
        public const int TVI_FOLDERCLOSED = 0;
        public const int TVI_FOLDEROPEN = 1;
        public const int TVI_RECORDERRUNNING = 2;
        public const int TVI_SERVERRUNNING = 3;
        public const int TVI_RULE = 4;
        public const int TVI_LICENSE = 5;

        /// <summary>
        /// This is the Unicode Win32 message that updates a tree item's attributes from a TV_ITEM
        /// structure.
        /// </summary>
        private const int TVM_SETITEMW = 0x113F;


        /// <summary>
        /// Create a new AlertTreeView administration control
        /// </summary>

        public AlertTreeView()
            : base()
        {
        }

        public void SetExpandedImageCallback(AlertTreeNode node)
        {
            // The message is skipped when the tree has no native window handle, since no native
            // item exists to update.
            if (node.TreeView.Handle != IntPtr.Zero)
            {
                Win32SDK.TV_ITEM tvi = new Win32SDK.TV_ITEM();


                tvi.hItem = node.Handle;
                tvi.mask |= Win32SDK.TVIF_IMAGE | Win32SDK.TVIF_SELECTEDIMAGE;												// We want to modify the expanded image
                // -1 is the Win32 I_IMAGECALLBACK value, so after this call the control asks its
                // parent for the image and selected image each time it draws the item, instead of
                // using stored indexes.
                tvi.iImage = -1;
                tvi.iSelectedImage = -1;

                Win32SDK.SendMessage(node.TreeView.Handle, TVM_SETITEMW, IntPtr.Zero, ref tvi);			// Do the expanded image modification
            }
        }

        public AlertTreeNode AddItem(AlertTreeNode node)
        {
            Nodes.Add(node);
            if (node.ExpandedImage != TVI_NOIMAGE)		// Only do image logic if expanded image is different from -1 (Setting images do not have the expanded property)
            {
                SetExpandedImageCallback(node);
            }
            return node;
        }

        public AlertTreeNode AddItem(string text, int normalImage, int expandedImage)
        {
            AlertTreeNode node = new AlertTreeNode(text, normalImage, expandedImage);
            return AddItem(node);
        }

        private void RefreshNode(AlertTreeNode node)
        {
            // Copies the node's current bounds into a native rectangle, then invalidates and
            // erases only that area, so only this node repaints.
            Win32SDK.RECT rect = new Win32SDK.RECT();
            rect.bottom = node.Bounds.Bottom;
            rect.left = node.Bounds.Left;
            rect.right = node.Bounds.Right;
            rect.top = node.Bounds.Top;
            Win32SDK.RedrawWindow(this.Handle, ref rect, IntPtr.Zero, Win32SDK.RDW_INVALIDATE | Win32SDK.RDW_ALLCHILDREN | Win32SDK.RDW_ERASE);
        }
    }
}
