/*
 * A user control whose menu item saves the current view model's scalars to a text file in a
 * ScalarBuckets folder on the desktop. The handler writes a header naming the procedure and ramp
 * types, a timestamp and a divider, then each scalar's ToString on its own line, and shows the
 * outcome in a message box.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews
{
    using System;
    using System.IO;
    using System.Text;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CalroVex.VelroLio.Controls;
    using CalroVex.Utils;

    /// <summary> Interaction logic for ScalarListView.xaml </summary>
    public partial class ScalarListView : UserControl
    {
        public ScalarListView()
        {
            this.InitializeComponent();
        }
        private void MenuItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // It needs a BaseView as DataContext to reach its ViewModel; otherwise the click does
            // nothing.
            if (!(this.DataContext is BaseView)) return;
            var view = ((BaseView)this.DataContext).ViewModel;
            
            var timestamp = DateTime.Now;
            var bucket = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\ScalarBuckets\";
            // Creates the folder if absent; an existing folder is left as it is.
            Directory.CreateDirectory(bucket);
            var buffer = new StringBuilder();
            buffer.AppendLine("SCALAR BUCKET FOR Procedure Type: " + view.ProcedureType + ", Ramp Type: " + view.RampType);
            buffer.AppendLine("DATE: " + timestamp.ToString("yyyy:MM:dd:HH:mm:ss"));
            buffer.AppendLine("SCALARS................................................................");

            foreach (var scalar in view.AllScalars)
            {
                buffer.AppendLine(scalar.ToString());
            }
            bool success = false;
            // The name joins procedure type, ramp type and the time as month, day, hours, minutes
            // and seconds, without the year.
            string filename = bucket + view.ProcedureType + "_RampType_" + view.RampType + "_" + timestamp.ToString("-MM-dd_HH-mm-ss") + ".scalars";
            try
            {
                File.WriteAllText(filename, buffer.ToString());
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            TAMessageBox.Show(filename + (success ? "  SUCCESSFULY Saved" : "  FAILED to Save"), "", System.Windows.Forms.MessageBoxIcon.Asterisk, "");
        }
    }
}
