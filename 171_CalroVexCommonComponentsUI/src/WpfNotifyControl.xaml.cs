/*
 * Provides a WPF user control that displays notification records in a grid. It binds the grid
 * directly to an observable collection, so records added to that collection appear in the view.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media; // VisualTree helpers
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Microsoft.Win32;
using System.Windows.Media.TextFormatting;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.TAXmlRpcLib;

namespace CalroVex.CommonComponents.UI
{
    /// <summary>
    /// Interaction logic for WpfNotifyControl.xaml
    /// </summary>
    public partial class WpfNotifyControl : System.Windows.Controls.UserControl
    {
        #region Constructor

        public WpfNotifyControl()
        {
            // The collection is created before InitializeComponent so it exists before the grid is
            // bound to it.
            Records = new ObservableCollection<NotifyRecord>();

            this.InitializeComponent();

            GridRecords.ItemsSource = Records;
        }

        #endregion

        #region Fields
        #endregion
        #region Properties

        /// <summary>
        /// The hosting control adds to this collection under its own lock; the grid reflects each
        /// addition.
        /// </summary>
        public ObservableCollection<NotifyRecord> Records { get; private set; }
        #endregion

    }
}
