// Stand-in for the OemResource part of the maker's library VideoOS.Common.Utilities, which no
// registry serves: a branding package of named strings, icons and images. It cannot check the
// maker's signature and holds no key for it, so ValidateSignature refuses every package.
// The package it reads: <OemResourcePackage><Item Name="..." Type="String|Icon|Image">text or
// base64</Item>...</OemResourcePackage>.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;

namespace VideoOS.Common.Utilities.OemResource
{
    /// <summary>
    /// A branding package: named resource items and the signature over them.
    /// </summary>
    public class OemResourcePackage
    {
        private readonly Dictionary<string, OemResourceItem> _items = new Dictionary<string, OemResourceItem>();

        /// <summary>
        /// Reads the package's items. False when the document holds no package.
        /// </summary>
        public bool LoadFromXml(XmlDocument document)
        {
            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != "OemResourcePackage")
                return false;
            foreach (XmlElement element in root.SelectNodes("Item"))
            {
                string name = element.GetAttribute("Name");
                switch (element.GetAttribute("Type"))
                {
                    case "Icon":
                        _items[name] = new OemResourceItemIcon(new Icon(new MemoryStream(Convert.FromBase64String(element.InnerText))));
                        break;
                    case "Image":
                        _items[name] = new OemResourceItemImage(Image.FromStream(new MemoryStream(Convert.FromBase64String(element.InnerText))));
                        break;
                    default:
                        _items[name] = new OemResourceItemString(element.InnerText);
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// The maker's signature can't be checked here, so no package is accepted.
        /// </summary>
        public bool ValidateSignature()
        {
            return false;
        }

        /// <returns>The item of that name, or null</returns>
        public OemResourceItem GetResourceItem(string name)
        {
            OemResourceItem item;
            _items.TryGetValue(name, out item);
            return item;
        }
    }

    /// <summary>
    /// A named item of a package.
    /// </summary>
    public abstract class OemResourceItem
    {
    }

    public class OemResourceItemString : OemResourceItem
    {
        public OemResourceItemString(string value) { ResourceValue = value; }
        public string ResourceValue { get; private set; }
    }

    public class OemResourceItemIcon : OemResourceItem
    {
        public OemResourceItemIcon(Icon value) { ResourceValue = value; }
        public Icon ResourceValue { get; private set; }
    }

    public class OemResourceItemImage : OemResourceItem
    {
        public OemResourceItemImage(Image value) { ResourceValue = value; }
        public Image ResourceValue { get; private set; }
    }
}
