using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Trios.Dialogs
{
    /// <summary>
    /// Shows the program's name, version and copyright, read from the assembly.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string product = assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? Application.ProductName;
            string copyright = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? string.Empty;

            Text = product;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 130);

            var productLabel = new Label { Text = product, Location = new Point(12, 12), Size = new Size(336, 20) };
            var versionLabel = new Label { Text = assembly.GetName().Version?.ToString() ?? string.Empty, Location = new Point(12, 36), Size = new Size(336, 20) };
            var copyrightLabel = new Label { Text = copyright, Location = new Point(12, 60), Size = new Size(336, 20) };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(273, 96, 75, 23);
            // Close is called as well as setting DialogResult, so the button also closes the box
            // when it is shown modeless, where DialogResult alone does not close a form.
            ok.Click += (sender, e) => Close();
            AcceptButton = ok;
            // Enter and Escape both press OK.
            CancelButton = ok;

            Controls.AddRange(new Control[] { productLabel, versionLabel, copyrightLabel, ok });
        }
    }
}
