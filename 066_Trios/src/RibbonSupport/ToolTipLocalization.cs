using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Divelements.SandRibbon;

namespace CalroVex.RibbonSupport
{
    /// <summary>
    /// Gives the ribbon widgets of a form their tooltips from a tooltip file. The file lists one
    /// entry per command tag:
    /// &lt;ToolTips&gt;&lt;ToolTip Tag="FileOpen" Title="Open" Description="Opens a file."/&gt;&lt;/ToolTips&gt;
    /// and each widget whose tag has an entry gets that title and description. The file of the
    /// current UI culture is used, else that of its parent culture, else the neutral one.
    /// </summary>
    public class ToolTipLocalization
    {
        private const string FileExtension = ".xml";

        /// <summary>
        /// The full path of the tooltip file with the given base name (for example
        /// "MainFormToolTips") for the current UI culture: "&lt;culture&gt;\&lt;name&gt;.xml" under the
        /// application folder, falling back to the parent cultures and to "&lt;name&gt;.xml" there.
        /// </summary>
        public string ConstructToolTipFullPathFileName(string baseFileName)
        {
            string applicationFolder = AppDomain.CurrentDomain.BaseDirectory;
            string fileName = baseFileName + FileExtension;

            for (CultureInfo culture = CultureInfo.CurrentUICulture;
                 culture != null && !string.IsNullOrEmpty(culture.Name);
                 culture = culture.Parent)
            {
                string path = Path.Combine(applicationFolder, culture.Name, fileName);
                if (File.Exists(path))
                {
                    return path;
                }
            }
            return Path.Combine(applicationFolder, fileName);
        }

        /// <summary>
        /// Sets the tooltips of the ribbon widgets in the form (in any of its ribbons) from the
        /// file. Nothing changes when the file does not exist.
        /// </summary>
        public void SetToolTips(Control form, string toolTipFileName)
        {
            if (form == null || string.IsNullOrEmpty(toolTipFileName) || !File.Exists(toolTipFileName))
            {
                return;
            }

            Dictionary<string, SuperToolTip> toolTips = ReadToolTips(toolTipFileName);
            foreach (Ribbon ribbon in FindRibbons(form))
            {
                foreach (WidgetBase widget in SandRibbonUtilities.AllWidgets(ribbon))
                {
                    SuperToolTip toolTip;
                    if (widget.Tag != null && toolTips.TryGetValue(widget.Tag.ToString(), out toolTip))
                    {
                        widget.ToolTip = toolTip;
                    }
                }
            }
        }

        private static Dictionary<string, SuperToolTip> ReadToolTips(string fileName)
        {
            var toolTips = new Dictionary<string, SuperToolTip>();
            var document = new XmlDocument();
            document.Load(fileName);
            XmlNodeList entries = document.SelectNodes("/ToolTips/ToolTip");
            if (entries != null)
            {
                foreach (XmlElement entry in entries)
                {
                    string tag = entry.GetAttribute("Tag");
                    if (!string.IsNullOrEmpty(tag))
                    {
                        toolTips[tag] = new SuperToolTip(entry.GetAttribute("Title"), entry.GetAttribute("Description"));
                    }
                }
            }
            return toolTips;
        }

        private static IEnumerable<Ribbon> FindRibbons(Control control)
        {
            Ribbon ribbon = control as Ribbon;
            if (ribbon != null)
            {
                yield return ribbon;
            }
            foreach (Control child in control.Controls)
            {
                foreach (Ribbon childRibbon in FindRibbons(child))
                {
                    yield return childRibbon;
                }
            }
        }
    }
}
