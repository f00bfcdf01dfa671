/*
 * Builds the guaranteed-delivery test pane. One mailbox protocol is shared by two multi-mailbox
 * protocols on channels 1 and 2, each is wrapped in a guaranteed-delivery channel and shown on its
 * own tab, and a loopback tab sits beside them. The constructor must call InitializeComponent
 * first, because the tab pages it fills are created there.
 */
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using Trios.Bqr.IntegrationTests.MultiMailbox;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery
{
    public partial class BqrGuaranteedDeliveryProtocolMainUserControl : UserControl
    {
        public BqrGuaranteedDeliveryProtocolMainUserControl()
        {
            InitializeComponent();

            ITimeProvider timeProvider = new TimeProvider();
            IDcrLogger dcrLogger = new ConsoleAndFileLogger(timeProvider);
            ITimeoutHelperFactory timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);
            var incomingRgMailboxHandlerFactory = new IncomingRheoGuideMailboxHandlerFactory();
            // A single mailbox protocol instance and logger back both channels, so traffic for
            // channel 1 and channel 2 passes through the same object.
            IMailboxProtocol bqrMailBoxProtocol = new MailboxProtocol(incomingRgMailboxHandlerFactory, timeoutHelperFactory, dcrLogger);
            var bqrMultiMailboxChannel1 = MultiMailboxProtocolFactory.Create(bqrMailBoxProtocol, MultiMailboxChannel.Channel1, dcrLogger);
            var bqrMultiMailboxChannel2 = MultiMailboxProtocolFactory.Create(bqrMailBoxProtocol, MultiMailboxChannel.Channel2, dcrLogger);
            
            // Channel 1 is shown as Outgoing and channel 2 as Incoming in the tabs below.
            var outgoingGuaranteedDeliveryChannel = GuaranteedDeliveryChannelFactory.Create(bqrMultiMailboxChannel1, dcrLogger);
            var incomingGuaranteedDeliveryChannel = GuaranteedDeliveryChannelFactory.Create(bqrMultiMailboxChannel2, dcrLogger);

            SetTabContent(tabLoopback, new BqrMultiMailboxProtocolLoopbackTestUserControl());
            SetTabContent(tabChannel1Integration, new GuaranteedDeliveryChannelUserControl(outgoingGuaranteedDeliveryChannel, "Outgoing", dcrLogger));
            SetTabContent(tabChannel2Integration, new GuaranteedDeliveryChannelUserControl(incomingGuaranteedDeliveryChannel, "Incoming", dcrLogger));
        }

        /// <summary>
        /// Clears the tab's designer content before docking the new control to fill it; removed
        /// controls are disposed.
        /// </summary>
        void SetTabContent(TabPage tabPage, UserControl tabContent)
        {
            // Always removing index 0 empties the collection without any index shifting;
            // tabChannel2Integration has no designer children, so the loop is skipped for it.
            while (tabPage.Controls.Count > 0)
            {
                Control removedControl = tabPage.Controls[0];
                tabPage.Controls.RemoveAt(0);
                removedControl.Dispose();
            }

            // Fill docking lets the test control resize with the tab page.
            tabContent.Dock = DockStyle.Fill;
            tabPage.Controls.Add(tabContent);
        }
    }
}
