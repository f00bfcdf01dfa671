/*
 * A ListView subclass that turns on double buffering when it is constructed. It also owns a
 * component container that is disposed together with the control.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace CalroVex.Utils
{
    public class LanguageListView : ListView
    {
        private IContainer components = null;

        public LanguageListView()
        {
            InitializeComponent();
            //Fix flickering problem on listviews owner draw
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Sealed so no subclass can override it. The constructor's virtual call to this setter
        /// therefore always runs this body.
        /// </summary>
        protected sealed override bool DoubleBuffered
        {
            get
            {
                return base.DoubleBuffered;
            }
            set
            {
                base.DoubleBuffered = value;
            }
        }

        /// <summary>
        /// The container is disposed only when disposing is true. The base call always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
