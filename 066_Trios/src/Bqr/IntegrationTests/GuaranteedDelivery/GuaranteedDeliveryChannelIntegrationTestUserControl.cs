/*
 * Integration-test pane with only the two guaranteed-delivery channel tabs. It assembles a mailbox
 * protocol, two multi-mailbox protocols on channels 1 and 2 that share it, and a
 * guaranteed-delivery channel over each, then replaces each tab's placeholder with a channel
 * control. Every instance of this control builds its own logger and protocol stack, so nothing is
 * shared with other panes.
 */
using System;
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using Trios.Bqr.IntegrationTests.MultiMailbox;

//purpose of these test pages is to give us a pane within trios where we can diretly interact
//with the protocols and assess their performance.

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery
{
    public partial class GuaranteedDeliveryChannelIntegrationTestUserControl : UserControl
    {
        public GuaranteedDeliveryChannelIntegrationTestUserControl()
        {
            InitializeComponent();

            ITimeProvider timeProvider = new TimeProvider();
            IDcrLogger dcrLogger = new ConsoleAndFileLogger(timeProvider);
            ITimeoutHelperFactory timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);
            var incomingRgMailboxHandlerFactory = new IncomingRheoGuideMailboxHandlerFactory();
            // The same mailbox protocol and logger feed both multi-mailbox channels below.
            IMailboxProtocol bqrMailBoxProtocol = new MailboxProtocol(incomingRgMailboxHandlerFactory, timeoutHelperFactory, dcrLogger);
            var bqrMultiMailboxChannel1 = MultiMailboxProtocolFactory.Create(bqrMailBoxProtocol, MultiMailboxChannel.Channel1, dcrLogger);
            var bqrMultiMailboxChannel2 = MultiMailboxProtocolFactory.Create(bqrMailBoxProtocol, MultiMailboxChannel.Channel2, dcrLogger);
            
            var outgoingGuaranteedDeliveryChannel = GuaranteedDeliveryChannelFactory.Create(bqrMultiMailboxChannel1, dcrLogger);
            var incomingGuaranteedDeliveryChannel = GuaranteedDeliveryChannelFactory.Create(bqrMultiMailboxChannel2, dcrLogger);

            // Runs after InitializeComponent, since the tab page fields are null until it has
            // executed.
            SetTabContent(tabChannel1Integration, new GuaranteedDeliveryChannelUserControl(outgoingGuaranteedDeliveryChannel, "Outgoing", dcrLogger));
            SetTabContent(tabChannel2Integration, new GuaranteedDeliveryChannelUserControl(incomingGuaranteedDeliveryChannel, "Incoming", dcrLogger));
        }

        void SetTabContent(TabPage tabPage, UserControl tabContent)
        {
            // Removes index 0 until the page is empty, disposing each designer placeholder such as
            // label1; the channel 2 tab has none, so the loop does not run for it.
            while (tabPage.Controls.Count > 0)
            {
                Control removedControl = tabPage.Controls[0];
                tabPage.Controls.RemoveAt(0);
                removedControl.Dispose();
            }

            // Fill docking makes the channel control track the tab's size.
            tabContent.Dock = DockStyle.Fill;
            tabPage.Controls.Add(tabContent);
        }
    }
}
