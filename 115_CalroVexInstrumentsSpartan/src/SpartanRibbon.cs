/*
 * Hosts the designer-built Spartan ribbon; item_Activate wraps the activated widget and passes it
 * to the main application's command handler.
 */
using System;
using System.Windows.Forms;

using Divelements.SandRibbon;
using CalroVex.RibbonSupport;
using CalroVex.Utils;

namespace CalroVex.Instruments.Spartan
{
    public partial class SpartanRibbon : Form
    {
        public SpartanRibbon()
        {
            InitializeComponent();
        }

        private void item_Activate(object sender, EventArgs e)
        {
            WidgetBase item = sender as WidgetBase;
            // Senders that are not ribbon widgets, or that have no Tag, are dropped without
            // sending a command.
            if (item != null && item.Tag != null)
            {
                MenuItemSandRibbonWrapper wrapper = new MenuItemSandRibbonWrapper(item);
                (MainApp.App as ICmdConsumer).HandleCmd(wrapper);
            }
        }
    }
}
