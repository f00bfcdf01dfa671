/*
 * One ListView row for a script document: the display name is its text, the file name its tooltip,
 * and the script type its image index.
 */
using System.Windows.Forms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;


namespace CalroVex.CommonComponents.UI
{
    public class ScriptListViewItem : System.Windows.Forms.ListViewItem
    {
        public ScriptListViewItem(ScriptDocBase doc) : base(doc.DisplayFileName(), (int)doc.ScriptType)
        {
            this.ToolTipText = doc.FileName;
            ScriptDoc = doc;
        }

        public IAppDoc ScriptDoc { get; set; }
    }
}
