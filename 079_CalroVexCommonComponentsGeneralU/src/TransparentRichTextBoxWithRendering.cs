using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

namespace CalroVex.CommonComponents.GeneralUI
{
    //Designer-produced warning 1591: no documentation required for designer-produced event handlers etc (they get excluded from the doc by Doxygen also).
    #pragma warning disable 1591

    /// <summary>
    /// A RichTextBoxWithRendering that has a transparent background.
    /// </summary>
    public class TransparentRichTextBoxWithRendering : RichTextBoxWithRendering
    {
        /// <summary>
        /// The transparent style is ORed on top of the base styles, so whatever the base class
        /// requests is kept.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                //get the parent class's CreateParams
                CreateParams p = base.CreateParams;
                //OR with WS_EX_TRANSPARENT (see http://msdn2.microsoft.com/en-us/library/ms632600.aspx#exstyles)
                p.ExStyle |= (Int32)0x20;
                return p;
            }
        }
    }
}
