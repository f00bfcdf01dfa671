/*
 * Windows Forms host for the ElectroForce ribbon, whose controls come from InitializeComponent. It
 * also routes activated ribbon widgets to command handlers.
 */
using System;
using System.Windows.Forms;
using Divelements.SandRibbon;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.RibbonSupport;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    public partial class ElectroforceRibbon : Form
    {
        // ================================================================================

        public ElectroforceRibbon()
        {
            InitializeComponent();
        }

        // ================================================================================

        private void item_Activate(object sender, EventArgs e)
        {
            // Only widgets carrying a Tag are routed. The widget is wrapped and offered first to
            // the ElectroForce command handler. The application-wide consumer sees it only when
            // that handler returns false.
            var widget = sender as WidgetBase;
            if (widget != null && widget.Tag != null)
            {
                var widgetWrapper = new MenuItemSandRibbonWrapper(widget);

                ElectroForceCmdHandler h = ElectroForceCmdHandler.Instance;
                if (!h.HandleCmd(widgetWrapper))
                {
                    // send it up for common stuff
                    (MainApp.App as ICmdConsumer).HandleCmd(widgetWrapper);
                }
            }
        }

        // ================================================================================
    }
}
