/*
 * Code-behind for a WPF geometry-constants user control that can fill its orientation angle box
 * from a connected instrument. On a button click it checks that the running application exposes an
 * instrument that is an Ares type and online. It then sends a SetOrientationAngle command through
 * the application's command handler. When that handler reports success, it copies the parameter
 * carried back on the command into the angle box and focuses it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.RheologyWpfControls
{
    /// <summary>
    /// Interaction logic for RSAG2GeometryConstants.xaml
    /// </summary>
    public partial class RSAG2GeometryConstants : UserControl
    {
        public RSAG2GeometryConstants()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Requests the orientation angle through the application when an online instrument is connected and shows it
        /// </summary>
        private void buttonSetOrientation_Click(object sender, RoutedEventArgs e)
        {
            // Stays false when the application has no instrument or its instrument is null, so the
            // click then does nothing.
            Boolean isOnline = false;

            if (MainApp.App is IHasInstrument)
            {
                IInstrument instrument = (MainApp.App as IHasInstrument).Instrument;
                if (instrument != null)
                    isOnline = InstrumentHelper.IsAresInstrument(instrument.InstrumentType) && instrument.IsOnline;
            }

            if (isOnline)
            {
                MenuItemWrapper menuItem = new MenuItemWrapper("SetOrientationAngle");

                // The wrapper object is how the result comes back, so Parameter is read only when
                // HandleCmd returns true.
                if ((MainApp.App as ICmdConsumer).HandleCmd(menuItem))
                {
                    string parameter = menuItem.Parameter;

                    Link_GeometryOrientationAngle_E.Text = parameter;
                    Link_GeometryOrientationAngle_E.Focus();
                }
            }
        }
    }
}
