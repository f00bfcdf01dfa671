/*
 * User control hosting the designer-built text control adapter, exposed internally as TextControl.
 * Disposal frees the designer components, calls an empty hook, runs the base disposal, then clears
 * both ruler references.
 */
using System.Windows.Forms;

namespace CalroVex.Common.ReportViews.Classes.Views
{
    using CalroVex.Common.ReportViews.Classes.Adapters;
    
    public partial class ReportControl : UserControl
    {
        public ReportControl()
        {
            InitializeComponent();
        }

        internal TextControlAdapter TextControl => _textControl;

        void DisposeMain()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            DisposeMain();

            base.Dispose(disposing);

            _horizontalRulerBar = null;
            _verticalRulerBar = null;
        }
    }
}
