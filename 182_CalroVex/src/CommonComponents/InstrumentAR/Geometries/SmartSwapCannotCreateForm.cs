/*
 * A fixed dialog whose two buttons close it and report the choice through DialogResult: continue
 * gives OK and close gives Cancel. Layout, texts and images come from the designer code and the
 * form's resources. The Load handler does nothing.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    public partial class SmartSwapCannotCreateForm : Form
    {
        public SmartSwapCannotCreateForm()
        {
            InitializeComponent();
        }

        private void SmartSwapCannotCreateForm_Load(System.Object sender, System.EventArgs e)
        {
        }

        private void closeTriosButton_Click(System.Object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void continueButton_Click(System.Object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
    }
}
