/*
 * Sets up a ribbon form whose widgets carry command-name Tags; each wired widget's Activate goes
 * to item_Activate, which wraps the widget and passes it to the application's command consumer.
 */
using System;
using Divelements.SandRibbon;
using CalroVex.RibbonSupport;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{
	public partial class RibbonFormDDMA : System.Windows.Forms.Form
	{
		public RibbonFormDDMA()
		{
			InitializeComponent();
			ToolTipLocalization toolTipLocalization = new ToolTipLocalization();
			toolTipLocalization.SetToolTips(this, toolTipLocalization.ConstructToolTipFullPathFileName("TartUIDDMAToolTips"));
			ribbonDMA.ApplicationToolTip = new SuperToolTip(Properties.Resources.RibbonFileToolTipFeature, Properties.Resources.RibbonFileToolTipDescription, (System.Drawing.Image)null, true);
			// Runs after InitializeComponent so it replaces the designer's plain "ToolsOptions"
			// tag with one that also names the options panel.
			button30.Tag = "ToolsOptions" + MenuItemWrapper.ParameterSeperator + Options.DMATestOptions.PanelName;
		}

		private void item_Activate(object sender, EventArgs e)
		{
			WidgetBase widget = sender as WidgetBase;
			// Widgets without a Tag are ignored rather than dispatched.
			if (widget != null && widget.Tag != null)
			{
				(MainApp.App as ICmdConsumer).HandleCmd(new MenuItemSandRibbonWrapper(widget));
			}
		}
	}
}
