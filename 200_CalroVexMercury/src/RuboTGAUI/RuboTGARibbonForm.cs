/*
 * Hosts the RuboTGA ribbon and turns clicks on its menu items and buttons into commands for the
 * main application. The constructor builds the controls, loads localized tooltips, and routes nine
 * widgets to one shared handler. The Ribbon property exposes the ribbon to RuboInstrumentTGAUI.
 */
using System;

using System.Windows.Forms;
using CalroVex.RibbonSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.RuboTGAUI
{
    public partial class RuboTGARibbonForm : Form
    {
        public RuboTGARibbonForm()
        {
            InitializeComponent();

            ToolTipLocalization t = new ToolTipLocalization();
            // Tooltips are set after InitializeComponent so that the widgets already exist.
            t.SetToolTips(this, t.ConstructToolTipFullPathFileName(Resources.ToolTipsFilenamePrefix));

            EventHandler eh = new EventHandler(ItemActivate);

            menuItem1.Activate += eh;
            menuItem2.Activate += eh;
            menuItem3.Activate += eh;
            button1.Activate += eh;
            button2.Activate += eh;
            button3.Activate += eh;
            tareButton.Activate += eh;
            preweighButton.Activate += eh;
            autoCalTestButton.Activate += eh;
        }

        #region IIMSDialog Members
        public object Ribbon
        {
            get
            {
                return this.ribbon1;
            }
        }

        private static void ItemActivate(object sender, EventArgs e)
        {
            Divelements.SandRibbon.WidgetBase wig = sender as Divelements.SandRibbon.WidgetBase;

            // A click is forwarded only when it comes from a widget with a Tag and the application
            // is an ICmdConsumer; otherwise nothing happens.
            if (null != wig && null != wig.Tag &&
                null != MainApp.App as ICmdConsumer)
            {
                (MainApp.App as ICmdConsumer).HandleCmd(
                           new MenuItemSandRibbonWrapper(wig));
            }
        }
        #endregion
    }
}
