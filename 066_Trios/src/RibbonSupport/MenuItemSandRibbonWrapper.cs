using CalroVex.Utils;
using Divelements.SandRibbon;

namespace CalroVex.RibbonSupport
{
    /// <summary>
    /// The command of a ribbon widget: the widget's Tag is the command, and the command's state
    /// (enabled, visible, checked, text, image) is the widget's. The tooltip is the widget's
    /// super tooltip.
    /// </summary>
    public class MenuItemSandRibbonWrapper : MenuItemWrapper
    {
        private string _toolTipTitle;

        public MenuItemSandRibbonWrapper(WidgetBase widget)
            : base((object)widget)
        {
        }

        public WidgetBase Widget
        {
            get { return ContainedClass as WidgetBase; }
        }

        public override bool GetToolTip(out string title, out string text)
        {
            SuperToolTip toolTip = (Widget != null) ? Widget.ToolTip : null;
            title = _toolTipTitle;
            text = (toolTip != null) ? toolTip.Description : null;
            return toolTip != null;
        }

        public override void SetToolTip(string title, string text)
        {
            _toolTipTitle = title;
            if (Widget != null)
            {
                Widget.ToolTip = new SuperToolTip(title, text);
            }
        }
    }
}
