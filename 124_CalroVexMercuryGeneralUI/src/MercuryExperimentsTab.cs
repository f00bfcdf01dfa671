using System.Windows.Forms;
using CalroVex.AppCommonContainer;
using CalroVex.Mercury.General;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.GeneralUI
{
    /// <summary>
    /// The Experiments tab: hosts the Mercury bootstrapper's experiment table (the experiment form and
    /// the design and running queues) in an element host, as MercuryHistoryTab hosts the history table.
    /// </summary>
    public class MercuryExperimentsTab : DocTabBase
    {
        private readonly LifetimeProvidingElementHost elementHost1 = new LifetimeProvidingElementHost { Dock = DockStyle.Fill };

        public MercuryExperimentsTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            Title = Resources.Experiments;
            Image = Resources.TableView16;
            (settings as MercuryExperimentsViewSettings)?.ConnectView(this);

            elementHost1.Child = ((CalroVex.MercuryCommonBootstrapper.Bootstrapper)((AppCommonInstrument)((MercuryExperimentsDoc)Doc).Instrument).Bootstrapper).TablePanel;
            Controls.Add(elementHost1);
        }
    }
}
