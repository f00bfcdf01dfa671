/*
 * Writes the text of every scalar in the view's view model to a timestamped file in a folder on
 * the desktop, then shows a message box saying whether the write succeeded.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.Utils;
using CommonScalar=CalroVex.CommonComponents.General.Scalar;

namespace CalroVex.VelroLio.Controls {
    /// <summary>
    /// Interaction logic for ScalarListView.xaml
    /// </summary>
    public partial class ScalarListView : UserControl {

        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarListView"/> class.
        /// </summary>
        public ScalarListView () {
            InitializeComponent();
        }


        private void MenuItem_MouseLeftButtonUp (object sender, MouseButtonEventArgs e) {
            // The DataContext must be a BaseView; any other DataContext makes this cast throw.
            CalroVex.VelroLio.SupportClasses.ViewModels.IBaseProcedureViewModel viewmodel = ((BaseView) DataContext).ViewModel;
            DateTime dt = DateTime.Now;
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\ScalarBuckets\\";
            // CreateDirectory does nothing when the folder already exists, so repeated saves reuse
            // it.
            System.IO.Directory.CreateDirectory(dir);
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("SCALAR BUCKET FOR Procedure Type: " + viewmodel.ProcedureType.ToString() + ", Ramp Type: " + viewmodel.RampType.ToString());
            sb.AppendLine("DATE: " + dt.ToString("yyyy:MM:dd:HH:mm:ss"));
            sb.AppendLine("SCALARS................................................................");
            foreach ( CommonScalar s in viewmodel.AllScalars ) {
                sb.AppendLine(s.ToString());
            }
            bool success = true;
            // The file name uses hyphens and underscores for the time, unlike the colon-separated
            // header date, because colons are not allowed in Windows file names.
            string filename = dir + viewmodel.ProcedureType.ToString() + "_RampType_" + viewmodel.RampType.ToString() + "_" + dt.ToString("-MM-dd_HH-mm-ss") + ".scalars";
            try {
                System.IO.File.WriteAllText(filename, sb.ToString());
            }
            catch ( Exception ) {
                success = false;
            }
            TAMessageBox.Show(filename + ( success ? "  SUCCESSFULY Saved" : "  FAILED to Save" ), "", System.Windows.Forms.MessageBoxIcon.Information, "");
        }
    }
}
