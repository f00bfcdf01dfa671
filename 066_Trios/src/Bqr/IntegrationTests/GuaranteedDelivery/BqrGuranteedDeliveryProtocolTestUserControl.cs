/*
 * Displays only the centred placeholder label that InitializeComponent builds; no other behaviour.
 */
using System.Windows.Forms;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery
{
    public partial class BqrGuranteedDeliveryProtocolTestUserControl : UserControl
    {
        public BqrGuranteedDeliveryProtocolTestUserControl()
        {
            InitializeComponent();
        }
    }
}
