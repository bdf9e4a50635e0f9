/*
 * Declares two user32 entry points for P/Invoke: SendMessage, which takes a TV_ITEM by reference,
 * and RedrawWindow, which takes a RECT. It also declares the flag constants that go in
 * TV_ITEM.mask and in the RedrawWindow flags.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Analytics.EventMappingTool
{
    /// <summary>
    /// The user32 declarations and constants the tree view uses, as the Win32 API defines them.
    /// </summary>
    public static class Win32SDK
    {
        /// <summary>
        /// Bits for TV_ITEM.mask that tell which image fields of the struct are to be read; combine
        /// them with |.
        /// </summary>
        public const uint TVIF_IMAGE = 0x0002;
        public const uint TVIF_SELECTEDIMAGE = 0x0020;

        /// <summary>
        /// Flags for the flags argument of RedrawWindow, combined with |.
        /// </summary>
        public const uint RDW_INVALIDATE = 0x0001;
        public const uint RDW_ERASE = 0x0004;
        public const uint RDW_ALLCHILDREN = 0x0080;

        /// <summary>
        /// Sequential layout keeps the fields in their declared order, matching the native struct
        /// that SendMessage reads; reordering or adding fields breaks the marshalling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TV_ITEM
        {
            public uint mask;
            public IntPtr hItem;
            public uint state;
            public uint stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref TV_ITEM lParam);

        [DllImport("user32.dll")]
        public static extern bool RedrawWindow(IntPtr hWnd, ref RECT lprcUpdate, IntPtr hrgnUpdate, uint flags);
    }
}
