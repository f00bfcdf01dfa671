/*
 * Hosts the TGA ribbon on a form and turns clicks on its items into commands for the main
 * application. The constructor builds the controls, applies localized tooltips and hooks one
 * shared handler to the menu items and buttons. The ribbon is exposed as an untyped object for the
 * instrument UI. The handler wraps the clicked item and passes it on only when the item has a Tag
 * and the application consumes commands.
 */
using System;
using System.Windows.Forms;
using Divelements.SandRibbon;
using CalroVex.RibbonSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;


namespace CalroVex.Mercury.TGAUI
{
    public partial class TgaRibbonForm : Form
    {
        public TgaRibbonForm()
        {
            InitializeComponent();

            ToolTipLocalization toolTips = new ToolTipLocalization();
            toolTips.SetToolTips(this, toolTips.ConstructToolTipFullPathFileName(Resources.ToolTipsFilenamePrefix));

            // One handler serves every hooked item, and the handler ignores any item whose Tag is
            // null, so an item needs a Tag set in the designer to produce a command.
            EventHandler eh = new EventHandler(ItemActivate);

            // home
            menuItem1.Activate += eh;
            menuItem2.Activate += eh;
            menuItem3.Activate += eh;

            // instrument options
            button1.Activate += eh;

            // instrument
            button2.Activate += eh;
            button3.Activate += eh;
            tareButton.Activate += eh;
            preweighButton.Activate += eh;
            autoCalTestButton.Activate += eh;
        }

        public object Ribbon { get { return ribbon1; } }

        static private void ItemActivate(Object sender, EventArgs e)
        {
			#region Event item cast           
			WidgetBase item = sender as WidgetBase;
			#endregion Event item cast

            // A sender that is not a ribbon widget casts to null and is dropped here without
            // error.
            if (item != null)
            {
                if (item.Tag != null)
                {
					//make sure the main app can handle this event (cmd)
					if (MainApp.App is ICmdConsumer)
					{
						//Instantiate and populate menu item wrapper
						MenuItemWrapper itemWrapper = new MenuItemSandRibbonWrapper(item);

                        // Give the menu item wrapper to the main app for processing.
						(MainApp.App as ICmdConsumer).HandleCmd(itemWrapper);
					}
				}
			}
		}
	}
}
