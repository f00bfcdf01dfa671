/*
 * A WinForms TextBox subclass whose setLimits method has an empty body and changes nothing.
 */
using System;
using System.Windows.Forms;
 
namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public class ScalarLimitTextBox : System.Windows.Forms.TextBox
    {
        public void setLimits(Guid scalarId)
        {
        }
    }
}
